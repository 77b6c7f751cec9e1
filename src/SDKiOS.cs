/*
 * Implements SDKInterface for iOS, mostly as no-ops and fixed return values. The few real results
 * come from fields on SDKCallBackManager.Instance: the voice recording path, device model,
 * carrier, network type and share texts. Those getters only return useful data once something has
 * filled those fields, and they read Instance without a null check. Device queries without a
 * backing field return constants.
 */
using UnityEngine;
using System;
public class SDKiOS : SDKInterface
{
    public void InitSDK()
    {
    }
    public void Log(string log)
    {
    }

    public void SetDebug(string isDebug)
    {
        
    }

    public void SetCallbackUnityObjectName(string gameObjectName)
    {
     
    }

    public void Login()
    {
    }
    

    public void LoginOut()
    {

    }

    public void ReStartApp()
    {

    }
    public void Pay(string productName, string productDesc, string price, string productCount, int rate, string productId,string coinName, string serverId, string roleName, string roleId, string level, string callbackInfo)
    {

    }

    public void ShowExitDialog()
    {

    }

    public void ShowFloatBar()
    {

    }

    public void HideFloatBar()
    {

    }
    public void SwitchUser()
    {

    }

    public void InitSupportFuncCallBackUnity()
    {

    }
    public void LogLoginFinish(string userId, string roleName, string serverName, string roleLevel)
    {
	
    }

    public void LogSelectServer(string roleLevel, string userName, string serverId)
    {
 
    }


    public void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
    {
	
    }


    public void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
	
    }
    


    public void LogRoleLevel(string roleLevel, string serverId)
    {
        
    }
    
    public float GetPower()
    {
        return 0;
    }

    public int GetWifiStrength()
    {
        return 0;
    }

    public int GetCPUMaxFreq()
    {
        // A fixed value, not a device query.
        return 2000000;
    }

    public string GetPlatformId()
    {
        // A fixed platform id string; SDKAndroid asks Java instead.
        return "2";
    }
    
    /// <summary>
    /// 开始录音
    /// </summary>
    public void StartVoiceInput()
    {
    }
    /// <summary>
    /// 结束录音
    /// </summary>
    public void StopVoiceInput()
    {
    }
    /// <summary>
    /// 获取Audio 二进制
    /// </summary>
    /// <returns></returns>
    public byte[] GetAudioBytes()
    {
        // Reads the recorded file named by voiceMp3Path on SDKCallBackManager.Instance.
        String sPath = SDKCallBackManager.Instance.voiceMp3Path;
        // An empty path or a missing file is logged and gives null, the same failure value the
        // Android side uses.
        if (sPath != "" && FileTools.IsExistFile(sPath))
        {
            return FileTools.FileToBytes(sPath);
        }
        else
        {
            GLogger.LogError("GetAudioBytes error path:" + sPath);
        }
        return null;
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="path"></param>
    /// <param name="volume"></param>
    public void PlayAmr(string path, float volume)
    {
    }
    /// <summary>
    /// 停止语音
    /// </summary>
    public void StopAmr()
    {
    }

    /// <summary>
    /// 震动
    /// </summary>
    public void Vibrate()
    {
    }

    /// <summary>
    /// 获取设备型号
    /// </summary>
    /// <returns></returns>
    public string GetModelType()
    {
        // Either branch returns the cached phoneType field, so an empty value is passed through as
        // is.
        if (SDKCallBackManager.Instance != null && !String.IsNullOrEmpty(SDKCallBackManager.Instance.phoneType))
        {
            return SDKCallBackManager.Instance.phoneType;
        }
        return SDKCallBackManager.Instance.phoneType;
    }

    

    /// <summary>
    /// 获取运营商
    /// </summary>
    /// <returns></returns>
    public string GetSimOperator()
    {
        // Returns whatever carrier string SDKCallBackManager currently holds.
        return SDKCallBackManager.Instance.simOperator;
    }

    /// <summary>
    /// 获取网络类型
    /// </summary>
    /// <returns></returns>
    public string GetNetType()
    {
        // Either branch returns the cached netType, empty or not.
        if (SDKCallBackManager.Instance.netType != "")
        {
            return SDKCallBackManager.Instance.netType;
        }
        else
        {
            return SDKCallBackManager.Instance.netType;
        }
    }

    /// <summary>
    /// 获取截图目录
    /// </summary>
    /// <returns></returns>
    public string GetAlbumDir()
    {
        return "";
    }
    
    /// <summary>
    /// 扫描文件
    /// </summary>
    /// <param name="fileName"></param>
    public void ScanFile(string fileName)
    {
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
    }

    public void GetSharePuzzleUrl(string uid, string roleId, string roleName, string roleLevel, string serverId, string serverName, string puzzleId)
    {

    }

    /// <summary>
    /// 获取截图二维码数据
    /// </summary>
    /// <returns></returns>
    public byte[] GetShareQRData()
    {
        // There is no QR data on iOS; callers get the same null they would get from a failed
        // Android call.
        return null;
    }


    public void ShareLinkUseFN(string uid, string roleId, string roleName, string serverId, string shareScene, string action, string fightmode, string link, string title, string desc, string iconurl, string shareTo)
    {

    }

    /// <summary>
    /// 粘贴板拷贝
    /// </summary>
    /// <param name="str"></param>
    public void CopyToClipboard(string str)
    {

    }

    /// <summary>
    /// 全分享模块长链接
    /// </summary>
    public string GetShareFullUrl()
    {
        // The share getters return whatever SDKCallBackManager holds at the moment of the call.
        return SDKCallBackManager.Instance.share_url;
    }

    /// <summary>
    /// 全分享模块标题
    /// </summary>
    public string GetShareTitle()
    {
        return SDKCallBackManager.Instance.share_titile;
    }
    /// <summary>
    /// 全分享模块描述
    /// </summary>
    public string GetShareDesc()
    {
        return SDKCallBackManager.Instance.share_desc;
    }
    /// <summary>
    /// 全分享模块图床地址
    /// </summary>
    public string GetShareIconUrl()
    {
        return SDKCallBackManager.Instance.share_iconUrl;
    }

    public void SenseLessAccountSet()
    {

    }

    public void SenselessGetBindInfo()
    {

    }

    public string GetLocationResult()
    {
        return "";
    }

    public string GetSYChannel()
    {
        // A fixed channel string.
        return "10";
    }

    public void OpenCameraScan()
    {
    }

    public bool HasBackCamera()
    {
        // Always reports a back camera on iOS.
        return true;
    }

    public void SetOauthData(string oauthJson)
    {
    }

    public void UpLoadImage(string imagePath)
    {

    }

    public void PickImageFromCamera(bool cropper)
    {

    }

    public void PickImageFromLocal(bool cropper)
    {

    }

    public void PickImageFromCrop(string inputPath)
    {

    }


    /// <summary>
    ///获取未经转化的频道号
    /// </summary>
    public string GetRawFNPid()
    {
        // Empty string, the same value SDKAndroid returns on failure.
        return "";
    }

    public void ClearSDKCacheData()
    {
    }
} 
