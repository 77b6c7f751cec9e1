/**声音表，由工具自动生成，强烈建议不要手动修改**/
public class ConfigSounds : Game.f_sounds, IConfig<int>{
	/// <summary>
	/// Returns the sound row's id as its int key for IConfig&lt;int&gt;.
	/// </summary>
	public int GetKey(){
		return id;
	}
}
