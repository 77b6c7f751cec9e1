/// <summary>
/// Lazily creates a single SDKAndroid on first access to current and returns that same instance on
/// every later access.
/// </summary>
public class FNSdk
{
    private static SDKInterface _impl;
    public static SDKInterface current
    {
        get
        {
            if (_impl == null)
                _impl = new SDKAndroid();
            return _impl;
        }
    }
}
