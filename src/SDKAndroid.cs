/*
 * Implements SDKInterface on Android by forwarding each call, as a method name plus an argument
 * list, to the current Unity activity through AndroidJavaObject. The constructor looks up that
 * activity once. Every later call goes through one of two helpers. These helpers do nothing, or
 * return a caller-supplied default, when no activity was found, and they log and swallow any
 * exception from the Java side. A zero, false, empty string or null result can therefore mean
 * either a real answer or a failed call. Log file output uses a static path that is pushed to Java
 * lazily, on the first write.
 */
using UnityEngine;
using System;

public class SDKAndroid : SDKInterface
{
    static FNSdk _instance;
 
    /// <summary>
    /// The activity that every Java call is made on. It stays null off Android, when
    /// ApplicationManager.userFnSDK is false, or when the lookup throws; in those cases every call
    /// below becomes a no-op.
    /// </summary>
    AndroidJavaObject _staticJavaObject = null;

    public int currShareType;

    /// <summary>
    /// Returns one shared FNSdk object, created on first access and held in a static field.
    /// </summary>
    public static FNSdk Instance
    {
        get
        {
            if (_instance == null)
                _instance = new FNSdk();
            return _instance;
        }
    }

    public SDKAndroid()
    {
        // Runs the activity lookup once per instance.
        InitJavaFunction();
    }
    
    void InitJavaFunction()
    {
        // Both conditions must hold; in the editor, or with userFnSDK false, the activity is never
        // looked up.
        if (ApplicationManager.userFnSDK && Application.platform == RuntimePlatform.Android)
        {
            try
            {

                // Reads the static currentActivity field of Unity's Android player class; this is
                // the object whose Java methods are called below.
                AndroidJavaClass unityPayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _staticJavaObject = unityPayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (System.Exception e)
            {

                // Only the stack trace is logged, and _staticJavaObject stays null.
                GLogger.LogError("InitJavaFunction错误:" + e.StackTrace);
	        }
        }
    }

    /// <summary>
    /// Calls a Java method that returns T. For example, GetPower passes a default of 0. In the
    /// editor, where no activity was found, it returns 0 without touching Java; if Java throws, it
    /// logs the name and also returns 0.
    /// </summary>
    T CallReturnFnSdkAndroidFunction<T>(string funname, T defaultValue, params object[] args)
    {
        try
        {
            if (null != _staticJavaObject)
            {

                // If the Java result cannot be turned into T, the exception lands in the catch
                // below and defaultValue is returned.
                return _staticJavaObject.Call<T>(funname, args);
            }
        }
        catch (System.Exception e)
        {
            GLogger.LogError(funname + "调用异常" + e.Message + "\n" + e.StackTrace);
        }
        return defaultValue;

    }

    /// <summary>
    /// Calls a void Java method. Failures are logged and never rethrown, so callers cannot tell
    /// whether the call ran.
    /// </summary>
    void CallFnSdkAndroidFunction(string funname, params object[] args)
    {
        try
        {
            if (null != _staticJavaObject)
            {
                _staticJavaObject.Call(funname, args);
            }
        }
        catch (System.Exception e)
        {

            GLogger.LogError(funname + "调用异常" + e.Message + "\n" + e.StackTrace);

        }
    }

    public void InitSDK()
    {
    }

    public void SetDebug(string isDebug)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.SetDebug, isDebug);
    }

    public void SetCallbackUnityObjectName(string gameObjectName)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.SetAndroidCallbackUnityObjectName, gameObjectName);
    }
    //login
    public void Login()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.Login);
    }

    //pay
    public void Pay(string productName, string productDesc, string price, string productCount, int rate, string productId, string coinName, string serverId, string roleName, string roleId, string level, string callbackInfo)
    {
             // Twelve arguments in exactly this order, with rate as an int; the Java pay method
             // must take the same sequence and types.
             CallFnSdkAndroidFunction(FNSdkAndroidFunction.Pay, productName, productDesc, price, productCount, rate, productId, coinName, serverId, roleName, roleId, level, callbackInfo);
    }
	
	public void CheckIsSupportPay(){

	}

    public void ShowUserCenter()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ShowUserCenter);
    }

    public void ShowGameCenter()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ShowGameCenter);
    }

    public void ShowBBS()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ShowBBS);
    }

    public void ShowExitDialog()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ShowExitDialog);
    }

    public void ShowFloatBar()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ShowFloatBar);
    }

    public void HideFloatBar()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.HideFloatBar);
    }

    public void LoginOut()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.Logout);
    }

    public void SwitchUser()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.SwitchUser);
    }

    public void ReleaseSDKAndExitApp()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.ReleaseSDKAndExitApp);
    }

    public void CheckUpdate()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.CheckUpdate);
    }

    public void InitSupportFuncCallBackUnity()
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.InitSupportFuncCallBackUnity);
    }

    public void LogLoginFinish(string userId, string roleName, string serverName, string roleLevel)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.LogLoginFinish, userId);
    }

    public void LogSelectServer(string roleLevel, string userName, string serverId)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.LogSelectServer, roleLevel, userName, serverId);
    }


    public void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.LogCreateRole, roleId, roleName, serverId, serverName);
    }


    public void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.LogEnterGame, roleId, roleName, roleLevel, serverId, serverName);
    }
    


    public void LogRoleLevel(string roleLevel, string serverId)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.LogRoleLevel, roleLevel, serverId);
    }
    
    public void AndroidToast(string msg)
    {
        CallFnSdkAndroidFunction(FNSdkAndroidFunction.AndroidToast, msg);
    }

    public void SetLogEnabled(bool isEnabled)
    {
        CallFnSdkAndroidFunction("SetLogEnabled", isEnabled);
    }

    public float GetPower()
    {
        // 0 is both the default and the failure value, so a failed call reads as an empty battery.
        return CallReturnFnSdkAndroidFunction<float>("getPower", 0);
    }

    public int GetWifiStrength()
    {
        return CallReturnFnSdkAndroidFunction<int>("getWifiStrength", 0);

    }
	
    public void CopyFile(string srcPath, string toPath)
    {
        CallFnSdkAndroidFunction("copyFile", srcPath, toPath);
    }
    /// <summary>
    /// 重启App
    /// </summary>
    public void ReStartApp()
    {
        CallFnSdkAndroidFunction("reStartApp");
        GLogger.Log("重启APP");
    }

    /// <summary>
    /// false is also what a failed call returns, so it cannot tell a missing card from a missing
    /// bridge.
    /// </summary>
    public bool IsSDCardExist()
    {
        return CallReturnFnSdkAndroidFunction<bool>("isSDCardExist",false);
    }
    /// <summary>
    /// SD卡剩余量
    /// </summary>
    public long GetSDCardFreeSize()
    {
        return CallReturnFnSdkAndroidFunction<long>("getSDCardFreeSize", 0);
    }
    /// <summary>
    /// SD卡总容量
    /// </summary>
    public long GetSDCardTotleSize()
    {
        return CallReturnFnSdkAndroidFunction<long>("getSDCardTotleSize",0);
    }
    /// <summary>
    /// 机身内存总量
    /// </summary>
    public long GetInternalStorageTotalSize()
    {

        // These Java names begin with an upper-case G, unlike getSDCardFreeSize; each must match
        // its Java method exactly.
        return CallReturnFnSdkAndroidFunction<long>("GetInternalStorageTotalSize",0);
    }
    /// <summary>
    /// 机身内存剩余
    /// </summary>
    public long GetInternalStorageFreeSize()
    {
          return CallReturnFnSdkAndroidFunction<long>("GetInternalStorageFreeSize",0);
    }
	
    /// <summary>
    /// 拷贝次数
    /// </summary>
	public long GetCurrentCopyCount()
	{
          // The C# name differs from the Java method getCurrentCount that it calls.
          return CallReturnFnSdkAndroidFunction<long>("getCurrentCount",0);
	}
	
	/// <summary>
	/// 是否拷贝中
	/// </summary>
	public bool IsCopying()
	{
	       return CallReturnFnSdkAndroidFunction<bool>("isCopying",false);
	}
	
	/// <summary>
	/// 查询cpu最大频率
	/// </summary>
	public int GetCPUMaxFreq(){
		   return CallReturnFnSdkAndroidFunction<int>("GetCPUMaxFreq",0);
	}
	
	/// <summary>
	/// 查询cpu最小频率
	/// </summary>
	public int GetCPUMinFreq(){
	       return CallReturnFnSdkAndroidFunction<int>("GetCPUMinFreq",0);
	}
	
	/// <summary>
	/// 查询cpu当前频率
	/// </summary>
	public int GetCPUCurrentFreq(){
          return CallReturnFnSdkAndroidFunction<int>("GetCPUCurrentFreq",0);
	}
	
	
	/// <summary>
	/// 查询CPU制造商
	/// </summary>
	public string GetCPUName(){
          return CallReturnFnSdkAndroidFunction<string>("GetCPUName","");
	}
	
	/// <summary>
	/// 查询platformId
	/// </summary>
	public string GetPlatformId(){
         return CallReturnFnSdkAndroidFunction<string>("GetPlatformId","");
	}

	/// <summary>
	/// 查询platformTag
	/// </summary>
	public string GetPlatformTag(){
      
       return CallReturnFnSdkAndroidFunction<string>("GetPlatformTag","");
	}

	//设置日志存储位置
	private static string logPathInAndroid=null;
	/// <summary>
	/// Only stores the path; it reaches Java on the next GameLogToFileInAndroid call. Once that has
	/// happened, later calls here change the stored value but do not forward it again on this
	/// instance.
	/// </summary>
	public static void SetLogPathInAndroid(string logPath)
	{
		logPathInAndroid = logPath;
	}

	private bool logPathInited = false;
	/// <summary>
	/// Sends the path to Java and sets logPathInited, so the path is sent at most once per
	/// SDKAndroid instance.
	/// </summary>
	private void DoSetLogPathInAndroid(string logPath)
	{
		logPathInAndroid=logPath;
		CallFnSdkAndroidFunction("SetLogPathInAndroid", logPath);
		logPathInited=true;
	}

	/// <summary>
	/// 客户端log写入文件
	/// </summary>
	/// <param name="logInfo"></param>
	public void GameLogToFileInAndroid(string logInfo)
	{
		// On the first write after a path was set, the path call goes out before GameLogToFile.
		// With no path set, the write is still forwarded.
		if(logPathInAndroid!=null&&!logPathInited)
		{
			DoSetLogPathInAndroid(logPathInAndroid);
		}
		CallFnSdkAndroidFunction("GameLogToFile", logInfo);
	}

	public void Log(string logInfo)
	{
		CallFnSdkAndroidFunction("LogToLogCat", logInfo);
	}
   
    /// <summary>
    /// 开始录音
    /// </summary>
    public void StartVoiceInput()
    {
         // The Java methods are named StartVoiceMessage and StopVoiceMessage, not after the C#
         // methods.
         CallFnSdkAndroidFunction("StartVoiceMessage");
    }
    /// <summary>
    /// 结束录音
    /// </summary>
    public void StopVoiceInput()
    {
        CallFnSdkAndroidFunction("StopVoiceMessage");
    }
    /// <summary>
    /// 获取Audio 二进制
    /// </summary>
    /// <returns></returns>
    public byte[] GetAudioBytes()
    {
        // Returns null when there is no activity or the call fails.
        return CallReturnFnSdkAndroidFunction<byte[]>("GetAudioBytes", null);
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="path"></param>
    /// <param name="volume"></param>
    public void PlayAmr(string path, float volume)
    {
        // volume is passed as a float argument after the path.
        CallFnSdkAndroidFunction("PlayAmr", path, volume);
    }
    /// <summary>
    /// 停止语音
    /// </summary>
    public void StopAmr()
    {
        CallFnSdkAndroidFunction("StopAmr");
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void Vibrate()
    {
        CallFnSdkAndroidFunction("Vibrate");
    }
    /// <summary>
    /// 获得android 版本
    /// </summary>
    /// <returns></returns>
    public string GetAndroidVersion()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetAndroidVersion", "");
    }

    /// <summary>
    /// 获取设备Android型号
    /// </summary>
    /// <returns></returns>
    public string GetModelType()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetModelName", "");
    }

    /// <summary>
    /// 获取设备ID
    /// </summary>
    /// <returns></returns>
    public string GetDeviceId()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetDeviceId", "");
    }

    /// <summary>
    /// 获取运营商
    /// </summary>
    /// <returns></returns>
    public string GetSimOperator()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetSimOperator", "");
    }

    /// <summary>
    /// 获取网络类型
    /// </summary>
    /// <returns></returns>
    public string GetNetType()
    {
        // Any exception escaping the helper is logged and an empty string returned. Java-side
        // failures are caught inside the helper and also give an empty string.
        try
        {
            return CallReturnFnSdkAndroidFunction<string>("GetNetType", "");
        }
        catch (Exception e)
        {
            GLogger.LogException(e);
        }
        return "";
    }
    /// <summary>
    /// 设置是否禁止语言输入
    /// </summary>
    /// <param name="isEnabled"></param>
    public void SetMicEnabled(bool isEnabled)
    {
        CallFnSdkAndroidFunction("SetMicEnabled", isEnabled);
    }

    /// <summary>
    /// 网络请求
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public string HttpGet(string url)
    {
        // Returns the Java result, or an empty string when there is no activity or the call fails.
        return CallReturnFnSdkAndroidFunction<string>("HttpGet", "", url);
    }
    /// <summary>
    /// 解密数据
    /// </summary>
    /// <param name="inputBuff"></param>
    /// <returns></returns>
    public byte[] DecryptProcess(byte[] inputBuff)
    {
        // A byte[] cannot bind to params object[] as the argument array itself, so inputBuff is
        // passed as one argument. null comes back on failure.
        return CallReturnFnSdkAndroidFunction<byte[]>("ProcessDecrypt", null, inputBuff);
    }
    
    /// <summary>
    /// 初始化提醒服务
    /// </summary>
    /// <param name="source"></param>
    public void InitAlarmInfo(string source)
    {
        CallFnSdkAndroidFunction("openEvent", source);
    }
    /// <summary>
    /// 定时提醒
    /// </summary>
    /// <param name="id"></param>
    /// <param name="month"></param>
    /// <param name="day"></param>
    /// <param name="hour"></param>
    /// <param name="min"></param>
    /// <param name="close"></param>
    /// <param name="title"></param>
    /// <param name="content"></param>
    public void SetOnceAlarmEvent(int id, int month, int day, int hour, int min, int close, string title, string content)
    {
        // Arguments must keep this order: id, month, day, hour, min, close, then title and
        // content.
        CallFnSdkAndroidFunction("setOnceEvent", id, month, day, hour, min, close, title, content);
    }
    
    public void ShowInputEditBox(string[] paras)
    {
        // A string[] converts to object[], so C# passes paras as the argument array itself; each
        // element becomes a separate Java argument, not one array.
        CallFnSdkAndroidFunction("showEditBox", paras);
    }

    /// <summary>
    /// 获取截图目录
    /// </summary>
    /// <returns></returns>
    public string GetAlbumDir()
    {
        // Unlike most string getters here, this one defaults to null, so callers must check for
        // null rather than for an empty string.
        return CallReturnFnSdkAndroidFunction<string>("GetAlbumDir",null);
    }
    
    /// <summary>
    /// 扫描文件
    /// </summary>
    /// <param name="fileName"></param>
    public void ScanFile(string fileName)
    {
        CallFnSdkAndroidFunction("ScanFile",fileName);
    }

    /// <summary>
    /// 获取短网址
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="roleId"></param>
    /// <param name="roleName"></param>
    /// <param name="roleLevel"></param>
    /// <param name="serverId"></param>
    /// <param name="serverName"></param>
    public void GetShareUrl(string uid, string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
        // Uses the same Java method name as the no-argument GetShareUrl below; the two calls
        // differ only in argument count and in whether a result is read.
        CallFnSdkAndroidFunction("GetShareUrl",uid,roleId,roleName,roleLevel,serverId,serverName);
    }

    public void GetSharePuzzleUrl(string uid, string roleId, string roleName, string roleLevel, string serverId, string serverName, string puzzleId)
    {
        CallFnSdkAndroidFunction("GetSharePuzzleUrl",uid,roleId,roleName,roleLevel,serverId,serverName,puzzleId);
    }

    /// <summary>
    /// 获取截图二维码数据
    /// </summary>
    /// <returns></returns>
    public byte[] GetShareQRData()
    {
        return CallReturnFnSdkAndroidFunction<byte[]>("GetShareQRData",null);
    }

    public void SharePhotoUseFN(string shareTo, string path)
    {
        CallFnSdkAndroidFunction("SharePhotoUseFN", shareTo, path);
    }
    public void ShareLinkUseFN(string uid, string roleId, string roleName, string serverId, string shareScene, string action, string fightmode, string link, string title, string desc, string iconurl, string shareTo)
    {
        CallFnSdkAndroidFunction("ShareLinkUseFN", uid, roleId, roleName, serverId, shareScene, action, fightmode, link, title, desc, iconurl, shareTo);
    }

    /// <summary>
    /// 粘贴板拷贝
    /// </summary>
    /// <param name="str"></param>
    public void CopyToClipboard(string str)
    {
        CallFnSdkAndroidFunction("CopyToClipboard",str);
    }
	
    /// <summary>
    /// 全分享模块长链接
    /// </summary>
    public string GetShareFullUrl(){
        // The share getters default to null on failure, not to an empty string.
        return CallReturnFnSdkAndroidFunction<string>("GetShareFullUrl",null);
    }
    /// <summary>
    /// 全分享模块短链接
    /// </summary>
    public string GetShareUrl(){
        return CallReturnFnSdkAndroidFunction<string>("GetShareUrl",null);
    }
    /// <summary>
    /// 全分享模块标题
    /// </summary>
    public string GetShareTitle(){
        return CallReturnFnSdkAndroidFunction<string>("GetShareTitle",null);
    }
    /// <summary>
    /// 全分享模块描述
    /// </summary>
    public string GetShareDesc(){
        return CallReturnFnSdkAndroidFunction<string>("GetShareDesc",null);
    }
    /// <summary>
    /// 全分享模块图床地址
    /// </summary>
    public string GetShareIconUrl(){
        return CallReturnFnSdkAndroidFunction<string>("GetShareIconUrl",null);
    }

    public void OpenNetworkSetting() {
        CallFnSdkAndroidFunction("OpenNetworkSetting");
    }

    //-----------------------------------特别版本方法------------------------------------

    public void ShowOCS(){
        CallFnSdkAndroidFunction("ShowOCS");
    }

    public void ShowSpecialUserCenter(){
        // Calls ShowUserCenter with an upper-case S. Because Java names are case-sensitive, this
        // is a different Java method from the showUserCenter used by the earlier ShowUserCenter.
        CallFnSdkAndroidFunction("ShowUserCenter");
    }

    public void ShowSpecialBBS(){
        CallFnSdkAndroidFunction("ShowSpecialBBS");
    }

    public void ShowWebHome(){
        CallFnSdkAndroidFunction("ShowWebHome");
    }

    public void ShowGift(){
        CallFnSdkAndroidFunction("ShowGift");
    }
    public void ShowSociety()
    {
        CallFnSdkAndroidFunction("ShowSociety");
    }

    public void SenseLessAccountSet()
    {
        CallFnSdkAndroidFunction("SenseLessAccountSet");
    }

    public void SenselessGetBindInfo()
    {
        CallFnSdkAndroidFunction("SenselessGetBindInfo");
    }

    public string GetLocationResult()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetLocationResult", "");
    }

    public string GetSYChannel()
    {
        return CallReturnFnSdkAndroidFunction<string>("GetSYChannel", "");
    }

    public void OpenCameraScan()
    {
        // The C# name differs from the Java method OpenScannerQrCode.
        CallFnSdkAndroidFunction("OpenScannerQrCode");
    }

    public bool HasBackCamera()
    {
        // Passes the integer 0 as the only argument to the Java HasCamera method; false on
        // failure.
        return CallReturnFnSdkAndroidFunction<bool>("HasCamera", false, 0);
    }

    public void SetOauthData(string oauthJson)
    {
        CallFnSdkAndroidFunction("SetOauthData", oauthJson);
    }

    public void UpLoadImage(string imagePath)
    {
        CallFnSdkAndroidFunction("UpLoadImage", imagePath);
    }

    public void PickImageFromCamera(bool cropper)
    {
        CallFnSdkAndroidFunction("PickImageFromCamera", cropper);
    }

    public void PickImageFromLocal(bool cropper)
    {
        CallFnSdkAndroidFunction("PickImageFromLocal", cropper);
    }

    public void PickImageFromCrop(string inputPath)
    {
        CallFnSdkAndroidFunction("PickImageFromCrop", inputPath);
    }

    /// <summary>
    ///获取未经转化的频道号
    /// </summary>
    public string GetRawFNPid()
    {
        // Empty string when there is no activity or the call fails.
        return CallReturnFnSdkAndroidFunction<string>("GetRawFNPid", "");
    }

    public void ClearSDKCacheData()
    {
    }
}
