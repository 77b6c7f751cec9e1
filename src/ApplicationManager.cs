/*
 * Application-wide state and switches: the root object that GameStarter lives on, whether the
 * FN SDK is used (only on a phone; elsewhere the sign-in is simulated and the sign-in site's
 * super_auth page, which takes the typed name without an SDK token, is asked instead of auth),
 * the debug flag the server sends, the test-pay flag, the stats overlay, and what the channel
 * supports (pay screens, QQ links, phone binding, sharing). It also sets the frame rate, frees
 * unused memory, and opens the QQ group, the service QQ and the download page of the newest
 * package.
 */
using UnityEngine;

public class ApplicationManager
{
    /// <summary>
    /// The raw FN channel id of the Jingmo platform, whose packages do not support paying.
    /// </summary>
    public const string PLATFORM_JINGMO = "jingmo";

    const string QQ_GROUP_URL = "https://qm.qq.example/group";
    const string KEFU_QQ_URL = "https://qm.qq.example/kefu";
    const string APK_URL = "https://www.game.example/download";

    public static GameObject root;
    public static bool isTestPayMode;
    public static bool isDebug;
    public static bool showStats;

    public static bool userFnSDK
    {
        get
        {
            return Application.isMobilePlatform;
        }
    }

    public static bool isTestLogin
    {
        get
        {
            return !userFnSDK;
        }
    }

    /// <summary>
    /// The resource version the client reports to the server ("" when none is known).
    /// </summary>
    public static string resourceVer
    {
        get
        {
            return ContextManager.curentResVersion == null ? "" : ContextManager.curentResVersion.ToString();
        }
    }

    public static void SetFrameCount(int frameCount)
    {
        Application.targetFrameRate = frameCount;
    }

    public static void GC()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static bool IsShowPayUI()
    {
        return SDKCallBackManager.IsSupportPay;
    }

    public static bool IsSupportQQLink()
    {
        return userFnSDK;
    }

    public static bool IsSupportPhoneBind()
    {
        return userFnSDK;
    }

    /// <summary>
    /// The game's own share screen is in every package: UISharePanel shows its copy-link button
    /// where QQ links are not supported, and the share itself goes through the SDK.
    /// </summary>
    public static bool IsSupportSelfShare()
    {
        return true;
    }

    public static void OpenQQ()
    {
        Application.OpenURL(QQ_GROUP_URL);
    }

    public static void OpenKefuQQ()
    {
        Application.OpenURL(KEFU_QQ_URL);
    }

    public static void DownLoadAPK()
    {
        Application.OpenURL(APK_URL);
    }
}
