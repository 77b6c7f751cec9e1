/*
 * Connects the game to the FNSdk native layer. Calls such as SDKLogin, PickImageFromCamera and
 * PickImageFromLocal start SDK operations, and the other public methods take the SDK's string
 * results, parse them and pass them on to game systems through GameDispatcher events, singleton
 * managers or tips. Login progress is kept in loginState. Each logout, error, cancel or exception
 * callback records a state and calls SDKLogin again. A successful login fills httpLoginData,
 * requests the server list and checks payment support. pickImageType is set when a pick starts and
 * decides whether the later image callbacks go on to crop and upload.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SDKCallBackManager : SingletonMonoBehaviour<SDKCallBackManager>
{
	/// <summary>
	/// Of these values, only HEAD_ICON is acted on by the pick and upload callbacks; other values
	/// still start a pick, but the flow stops once the pick returns.
	/// </summary>
	public enum PICK_IMAGE_TYPE
	{
		HEAD_ICON,
		CHAT_IMAGE,
		MY_SPACE_IMAGE
	}

	public enum SDK_LOGIN_STATE
	{
		UN_LOGIN,
		LOGIN_OUT,
		LOGINING,
		LOGINED,
		LOGIN_CANCEL,
		LOGIN_FAILURE
	}

	/// <summary>
	/// Static, so it is one value for the whole process; CheckIsSupportPay sets it after each login
	/// and OnCheckIsSupportPay can overwrite it.
	/// </summary>
	public static bool IsSupportPay;

	private HttpLoginData mHttpLoginData;

	/// <summary>
	/// Starts at UN_LOGIN, the enum's default. LOGINING blocks a second login request, and LOGINED
	/// makes a later LoginComplete count as a user switch.
	/// </summary>
	private SDKCallBackManager.SDK_LOGIN_STATE mloginState;

	public string phoneType = string.Empty;

	public string simOperator = string.Empty;

	public string share_url = "http://www.baidu.com";

	public string share_iconUrl = string.Empty;

	public string share_titile = "测试";

	public string share_desc = "测试desc";

	public string share_qrdata = string.Empty;

	/// <summary>
	/// Records the purpose of the pick in progress. It changes only when a new pick starts, so each
	/// callback reads the most recent request.
	/// </summary>
	protected SDKCallBackManager.PICK_IMAGE_TYPE pickImageType;

	public string voiceMp3Path = string.Empty;

	public string netType = string.Empty;

	public HttpLoginData httpLoginData
	{
		get
		{
			return this.mHttpLoginData;
		}
		set
		{
			this.mHttpLoginData = value;
		}
	}

	public SDKCallBackManager.SDK_LOGIN_STATE loginState
	{
		get
		{
			return this.mloginState;
		}
		set
		{
			this.mloginState = value;
		}
	}

	/// <summary>
	/// The guard stops a login that is already in flight from being started twice; any other state,
	/// LOGINED included, starts a new SDK login.
	/// </summary>
	public void SDKLogin()
	{
		if (this.loginState != SDKCallBackManager.SDK_LOGIN_STATE.LOGINING)
		{
			this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGINING;
			FNSdk.current.Login();
		}
	}

	/// <summary>
	/// Parses the SDK result, whose entries are separated by U+0001 and written as key = value. For
	/// example, entries name = Ann, uid = 7 and ext = x give username Ann, uid 7 and ext x; unknown
	/// keys are ignored.
	/// </summary>
	public void LoginComplete(string callBackParam)
	{
		GLogger.Log("FnSDK登录成功：" + callBackParam);
		// The state is read before it is overwritten, so a completion that arrives while already
		// LOGINED is treated as a user switch.
		SDKCallBackManager.SDK_LOGIN_STATE previousState = this.loginState;
		this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGINED;
		// A new object is made on each completion, so any field missing from this result stays
		// unset instead of keeping the previous account's value.
		this.mHttpLoginData = new HttpLoginData();
		string[] entries = callBackParam.Split(new char[]
		{
			'\u0001'
		});
		for (int i = 0; i < entries.Length; i++)
		{
			string[] keyValue = entries[i].Split(new string[]
			{
				" = "
			}, StringSplitOptions.None);
			if (keyValue[0] == "name")
			{
				this.mHttpLoginData.username = keyValue[1];
			}
			else if (keyValue[0] == "uid")
			{
				this.mHttpLoginData.uid = keyValue[1];
			}
			else if (keyValue[0] == "ext")
			{
				this.mHttpLoginData.ext = keyValue[1];
			}
		}
		// A switch dispatches SWITCH_USER; only a first login reports LogLoginFinish with the uid.
		if (previousState == SDKCallBackManager.SDK_LOGIN_STATE.LOGINED)
		{
			GameDispatcher.Dispatch("SWITCH_USER");
		}
		else
		{
			FNSdk.current.LogLoginFinish(this.mHttpLoginData.uid, string.Empty, string.Empty, string.Empty);
		}
		// Runs on both paths. CheckIsSupportPay also asks the SDK for the location result.
		SingletonMonoBehaviour<HttpServerListRequest>.Instance.RequestServerList();
		this.CheckIsSupportPay();
	}

	/// <summary>
	/// Like the error, cancel and exception callbacks below, this records the state and starts a
	/// new login at once, because SDKLogin refuses only while LOGINING.
	/// </summary>
	public void LoginOutSuccess(string info)
	{
		GLogger.Log("SDK注销成功回调U3D" + info);
		this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGIN_OUT;
		this.SDKLogin();
	}

	public void LoginError(string info)
	{
		APMSender.Send(1110, "SDK登录出错:" + info);
		GLogger.LogError("SDK登录出错:" + info);
		this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGIN_FAILURE;
		this.SDKLogin();
	}

	public void LoginCancel(string info)
	{
		GLogger.Log("SDK取消登录：" + info);
		this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGIN_CANCEL;
		this.SDKLogin();
	}

	public void LoginException(string info)
	{
		APMSender.Send(1111, "SDK登录异:" + info);
		GLogger.Log("SDK登录异常回调U3D" + info);
		this.loginState = SDKCallBackManager.SDK_LOGIN_STATE.LOGIN_FAILURE;
		this.SDKLogin();
	}

	public void RechargeCancel(string info)
	{
		GLogger.Log("充值关闭回调U3D" + info);
	}

	public void OnCameraScanBack(string str)
	{
		GLogger.Log("OnCameraScanBack in U3D:" + str);
		// Only strings containing get_role_social are passed to SocialController; any other scan
		// is logged and dropped.
		if (!string.IsNullOrEmpty(str) && str.IndexOf("get_role_social") != -1)
		{
			BaseController<SocialController>.Instance.ScanQRCode(str);
		}
	}

	public void VoiceInputResult(string str)
	{
		GLogger.Log("VoiceInputResult in U3D:" + str);
		// A null or empty result is logged as an error and is not passed to ChatVoiceMgr.
		if (string.IsNullOrEmpty(str))
		{
			GLogger.LogError("VoiceInputResult str is null ");
			return;
		}
		Singleton<ChatVoiceMgr>.Instance.VoiceInputResult(str);
	}

	public void VoiceVolumnChange(string volumnValue)
	{
		Singleton<ChatVoiceMgr>.Instance.VoiceVolumnChange(volumnValue);
	}

	public void VoiceInputEnd(string str)
	{
		GLogger.Log("VoiceInputEnd in U3D:" + str);
		Singleton<ChatVoiceMgr>.Instance.VoiceInputEnd(str);
	}

	public void VoiceInputError(string str)
	{
		GLogger.Log("VoiceInputError in U3D:" + str);
		APMSender.Send(1400, "录制语音失败" + str);
		Singleton<ChatVoiceMgr>.Instance.VoiceInputError(str);
	}

	public void VoiceInputFaile(string str)
	{
		GLogger.Log("VoiceInputFaile in U3D:" + str);
		APMSender.Send(1400, "录制语音失败" + str);
		Singleton<ChatVoiceMgr>.Instance.VoiceInputFailed(str);
	}

	public void OnPlayVoiceFinish(string success)
	{
		Singleton<ChatVoiceMgr>.Instance.PlayVoiceFinish();
	}

	/// <summary>
	/// Reads the QR bytes from the SDK and sends them with the url in one GET_SHARE_URL event.
	/// </summary>
	public void OnGetShareUrl(string url)
	{
		byte[] shareQRData = FNSdk.current.GetShareQRData();
		GameDispatcher.Dispatch<string, byte[]>("GET_SHARE_URL", url, shareQRData);
	}

	public void OnGetSharePuzzleUrl(string url)
	{
		GameDispatcher.Dispatch<string>("GET_SHARE_PUZZLE_URL", url);
	}

	public void OnGetShareUrlFailed(string msg)
	{
		GLogger.LogError("获取分享路径失败：" + msg);
	}

	public void OnShareError(string msg)
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip(msg);
	}

	public void OnShareBack(string msg)
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip(msg);
	}

	public void OnShareSucceed()
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip("分享成功");
	}

	public void OnShareFailed(string errorMsg)
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip("分享失败 " + errorMsg);
	}

	/// <summary>
	/// Expects seven '|'-separated fields: country, countryCode, city, cityCode, province,
	/// latitude, longitude. For example, A|B|C|D|E|31.2|121.5 sets latitude 31.2. Invariant culture
	/// makes '.' the decimal separator whatever the device locale.
	/// </summary>
	public void OnLocationSucc(string args)
	{
		if (!string.IsNullOrEmpty(args))
		{
			string[] array = args.Split(new char[]
			{
				'|'
			});
			Singleton<StatsManager>.Instance.country = array[0];
			Singleton<StatsManager>.Instance.countryCode = array[1];
			Singleton<StatsManager>.Instance.city = array[2];
			Singleton<StatsManager>.Instance.cityCode = array[3];
			Singleton<StatsManager>.Instance.province = array[4];
			Singleton<StatsManager>.Instance.latitude = double.Parse(array[5], CultureInfo.InvariantCulture);
			Singleton<StatsManager>.Instance.longitude = double.Parse(array[6], CultureInfo.InvariantCulture);
			BaseController<GameController>.Instance.SendRoleInfoChange();
		}
	}

	public void OnShareCancel()
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip("分享取消");
	}

	/// <summary>
	/// Only a HEAD_ICON upload raises UPLOAD_HEAD_ICON; uploadImageSuccess below does the same
	/// under the other callback name.
	/// </summary>
	public void OnUploadImageSucc(string url)
	{
		if (this.pickImageType == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			GLogger.Log("upload image succ:" + url);
			GameDispatcher.Dispatch<string>("UPLOAD_HEAD_ICON", url);
		}
	}

	public void OnUploadImageFailure(string msg)
	{
		GLogger.LogError("upload image failure " + msg);
		SingletonMonoBehaviour<TipsManager>.Instance.Tip("上传失败");
	}

	/// <summary>
	/// The type is stored first so the result callbacks can branch on it; the flag sent to the SDK
	/// is true only for HEAD_ICON.
	/// </summary>
	public void PickImageFromCamera(SDKCallBackManager.PICK_IMAGE_TYPE type)
	{
		this.pickImageType = type;
		if (type == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			FNSdk.current.PickImageFromCamera(true);
		}
		else
		{
			FNSdk.current.PickImageFromCamera(false);
		}
	}

	/// <summary>
	/// For a head icon, the picked file is sent on to the SDK crop step; other types end here.
	/// </summary>
	public void OnPickImageFromCamera(string outputPath)
	{
		if (this.pickImageType == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			GLogger.Log("pick image from camera:" + outputPath);
			FNSdk.current.PickImageFromCrop(outputPath);
		}
	}

	public void OnPickImageFromCameraCancel(string msg)
	{
	}

	public void PickImageFromLocal(SDKCallBackManager.PICK_IMAGE_TYPE type)
	{
		this.pickImageType = type;
		if (type == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			FNSdk.current.PickImageFromLocal(true);
		}
		else
		{
			FNSdk.current.PickImageFromLocal(false);
		}
	}

	public void OnPickImageFromLocal(string outputPath)
	{
		if (this.pickImageType == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			GLogger.Log("pick image from local:" + outputPath);
			FNSdk.current.PickImageFromCrop(outputPath);
		}
	}

	public void OnPickImageFromLocalCancel()
	{
	}

	/// <summary>
	/// Uploads whatever crop result arrives without checking pickImageType; the type is checked
	/// again only when the upload succeeds.
	/// </summary>
	public void OnPickImageFromCrop(string outputPath)
	{
		GLogger.Log("upload image:" + outputPath);
		FNSdk.current.UpLoadImage(outputPath);
	}

	public void OnPickImageFromCropCancel()
	{
	}

	public void OnGetBindInfo(string number)
	{
		GameDispatcher.Dispatch<string>("BIND_PHONE_INFO", number);
	}

	public void OnGetBindInfoError(string msg)
	{
		GLogger.LogError(msg);
	}

	/// <summary>
	/// IsSupportPay is false only when the raw pid equals ApplicationManager.PLATFORM_JINGMO, and
	/// true for any other value.
	/// </summary>
	public void CheckIsSupportPay()
	{
		string rawFNPid = FNSdk.current.GetRawFNPid();
		if (rawFNPid == ApplicationManager.PLATFORM_JINGMO)
		{
			SDKCallBackManager.IsSupportPay = false;
		}
		else
		{
			SDKCallBackManager.IsSupportPay = true;
		}
		GLogger.Log(rawFNPid + " CheckIsSupportPay:" + SDKCallBackManager.IsSupportPay);
		FNSdk.current.GetLocationResult();
	}

	/// <summary>
	/// Overrides the value set from the pid. Only the exact lowercase string "true" enables
	/// payment, so "True", empty or null all disable it.
	/// </summary>
	public void OnCheckIsSupportPay(string param)
	{
		GLogger.Log("OnCheckIsSupportPay:" + param);
		SDKCallBackManager.IsSupportPay = (param == "true");
	}

	public void SdkInitComplete(string param)
	{
	}

	/// <summary>
	/// The field is assigned before GameSettings.CheckDevice runs.
	/// </summary>
	public void ReceivePhoneType(string phoneType)
	{
		this.phoneType = phoneType;
		GameSettings.CheckDevice();
	}

	public void ReceiveOperator(string simOperator)
	{
		this.simOperator = simOperator;
	}

	public void GetBindPhoneInfo(string info)
	{
		GameDispatcher.Dispatch<string>("BIND_PHONE_INFO", info);
	}

	public void ShowAccountResetTips(string msg)
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip("清除数据成功！");
	}

	/// <summary>
	/// Expects five '$'-separated fields: url, icon url, title, description and QR data. Unlike
	/// OnGetShareUrl, the event carries null in place of QR bytes.
	/// </summary>
	public void GetShareInfoSuccess(string msgData)
	{
		if (!string.IsNullOrEmpty(msgData))
		{
			string[] array = msgData.Split(new char[]
			{
				'$'
			});
			this.share_url = array[0];
			this.share_iconUrl = array[1];
			this.share_titile = array[2];
			this.share_desc = array[3];
			this.share_qrdata = array[4];
			GameDispatcher.Dispatch<string, byte[]>("GET_SHARE_URL", this.share_url, null);
		}
	}

	public void SetScorePanelNeverShow(string param)
	{
	}

	public void ShowScorePanel(string param)
	{
	}

	public void ShareSuccess(string param)
	{
	}

	public void uploadImageSuccess(string url)
	{
		if (this.pickImageType == SDKCallBackManager.PICK_IMAGE_TYPE.HEAD_ICON)
		{
			GLogger.Log("upload image succ:" + url);
			GameDispatcher.Dispatch<string>("UPLOAD_HEAD_ICON", url);
		}
	}

	public void initPhotoSucceed(string param)
	{
	}

	public void updateLocationFail(string param)
	{
	}

	/// <summary>
	/// Uses a different format from OnLocationSucc: comma-separated latitude, longitude, country,
	/// province and city, e.g. 31.2,121.5,A,B,C. countryCode is set to "0" because this format has
	/// none, and a field that contains a comma shifts every field after it.
	/// </summary>
	public void updateLocation(string param)
	{
		if (!string.IsNullOrEmpty(param))
		{
			string[] array = param.Split(new char[]
			{
				','
			});
			Singleton<StatsManager>.Instance.latitude = double.Parse(array[0], CultureInfo.InvariantCulture);
			Singleton<StatsManager>.Instance.longitude = double.Parse(array[1], CultureInfo.InvariantCulture);
			Singleton<StatsManager>.Instance.country = array[2];
			Singleton<StatsManager>.Instance.countryCode = "0";
			Singleton<StatsManager>.Instance.province = array[3];
			Singleton<StatsManager>.Instance.city = array[4];
			BaseController<GameController>.Instance.SendRoleInfoChange();
		}
	}

	public void EndTalk(string param)
	{
	}

	public void PlayEndTalk(string param)
	{
	}

	public void ReceiveUploadVoice(string param)
	{
	}

	public void ReceiveDownloadVoice(string param)
	{
	}

	public void PayFailed(string msg)
	{
		SingletonMonoBehaviour<TipsManager>.Instance.Tip(msg);
	}

	public void PaySuccess(string msg)
	{
	}

	public void PayCancel(string msg)
	{
	}
}
