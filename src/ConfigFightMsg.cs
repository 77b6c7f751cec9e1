/**战斗文本表，由工具自动生成，强烈建议不要手动修改**/
public class ConfigFightMsg : Game.f_fight_msg, IConfig<int>{
	/// <summary>
	/// Returns the row's id as its int key for IConfig&lt;int&gt;.
	/// </summary>
	public int GetKey(){
		return id;
	}
}
