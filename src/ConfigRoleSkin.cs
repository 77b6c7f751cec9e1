/*
 * Skin config records keyed by id, with unlock arguments parsed into integers on demand.
 */
using Game;

public class ConfigRoleSkin : f_skin, IConfig<int>
{
    public int GetKey()
    {
        return this.id;
    }

    private int[] _getArgs;//获取条件 参数 转成 int[]
    public int[] getArgs
    {
        get
        {
            // Parsed once on first access and cached after that.
            if (this._getArgs == null)
            {
                this._getArgs = ConditionUtil.StringToIntArray(this.args);
            }
            return this._getArgs;
        }
    }
    public bool empty;
};
