/// <summary>
/// Holds the Java method names that SDKAndroid passes to AndroidJavaObject.Call on the current
/// Unity activity. Each string must match a method name on that activity exactly, including case.
/// Changing a constant changes what every caller invokes. A name with no matching Java method only
/// shows up at run time, as an exception that the SDKAndroid call helpers catch and log.
/// </summary>
public class FNSdkAndroidFunction
{
    /// <summary>
    /// SetDebug forwards its argument as a string, not as a boolean.
    /// </summary>
    public const string SetDebug = "setDebug";
    public const string SetAndroidCallbackUnityObjectName = "setAndroidCallbackUnityObjectName";
    public const string Login = "login";
    public const string Pay = "pay";
    public const string ShowUserCenter = "showUserCenter";
    public const string ShowBBS = "showBBS";
    public const string ShowGameCenter = "showGameCenter";
    public const string ShowFloatBar = "showFloatBar";
    public const string HideFloatBar = "hideFloatBar";
    public const string Logout = "logout";
    public const string SwitchUser = "switchUser";
    public const string ReleaseSDKAndExitApp = "releaseSDKAndExitApp";
    public const string ShowExitDialog = "showExitDialog";
    public const string CheckUpdate = "checkUpdate";
    public const string InitSupportFuncCallBackUnity = "initSupportFuncCallBackUnity";
    public const string QihooRegRealName = "qihooRegRealName";
    public const string QihooQueryAntiAddiction = "qihooQueryAntiAddiction";
    public const string UcShowVipPage = "ucShowVipPage";
    public const string MomoGetFriendList = "momoGetFriendList";
    public const string MomoGetUserInfo = "momoGetUserInfo";
    public const string MomoGetShareWithUiItent = "momoGetShareWithUiItent";
    public const string MomoShareToFeed = "momoShareToFeed";
    public const string MomoShareToFriend = "momoShareToFriend";
    public const string MomoShowUserCenterLogo = "momoShowUserCenterLogo";
    public const string MomoHideUserCenterLogo = "momoHideUserCenterLogo";
    public const string MomoShowUserCenter = "momoShowUserCenter";
    public const string MomoFeedback = "momoFeedback";
    /// <summary>
    /// The Log* names receive the role and server strings from the matching SDKAndroid methods, in
    /// the argument order those methods pass them.
    /// </summary>
    public const string LogLoginFinish = "logLoginFinish";
    public const string LogSelectServer = "logSelectServer";
    public const string LogCreateRole = "logCreateRole";
    public const string LogEnterGame = "logEnterGame";
    public const string LogRoleLevel = "logRoleLevel";
    /// <summary>
    /// Begins with an upper-case letter, unlike the other names here; Java method lookup is
    /// case-sensitive, so it must stay as written.
    /// </summary>
    public const string AndroidToast = "AndroidToast";
}
