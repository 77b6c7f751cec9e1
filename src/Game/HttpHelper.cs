/*
 * Talks to the selected server's web host through Unity WWW coroutines: it fetches a security code
 * after entering the game, uploads voice and image bytes as signed forms, and downloads voice and
 * image data by URL. The upload methods share safe_id and safe_id_time. They reuse the stored code
 * while it has not expired and otherwise fetch a fresh one, then upload from its callback.
 * Downloads are guarded by busy flags so only one voice and one image download run at a time.
 * Every outcome reaches the caller through a success flag on a delegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using LitJson;
using Engine;


namespace Game
{
	public  class HttpHelper:SingletonMonoBehaviour<HttpHelper>
	{
        /// <summary>
        /// Security code returned by /api/safe/set; empty means none has been fetched yet, and the
        /// upload signatures include it.
        /// </summary>
        private  string safe_id ="";                                                //安全码
        /// <summary>
        /// Appended last to the string hashed when signing the security-code request.
        /// </summary>
        public  const string api_key="YOUR_API_KEY";                                //get通信用
        /// <summary>
        /// Appended last to the string hashed when signing uploads.
        /// </summary>
        public  const string space_key = "YOUR_SPACE_KEY";                          //post通信用
		public string _HOST;
        /// <summary>
        /// Read from the selected server on each access, so changing server changes the target of
        /// later requests.
        /// </summary>
        public  string HOST{get{return Singleton<ServerListMgr>.Instance.currentSelectedServer.app_host;}}
		private SafeIdDelegate safeIdCallBack;
		
		/// <summary>
		/// Busy flags are set before a download coroutine starts and cleared on both its success
		/// and error paths; calls made while a flag is set are dropped.
		/// </summary>
		public bool downloadingVoice = false;
		public bool downloadingImage = false;
		
		private int uploadId;

	    /// <summary>
	    /// Holds the most recent image download so its progress can be polled while it runs.
	    /// </summary>
	    private WWW downloadImageRequest = null;

		/// <summary>
		/// Expiry of safe_id in the same units as Global.Instance.systemTime; 0 means no expiry was
		/// sent, and the code is then reused indefinitely.
		/// </summary>
		private uint safe_id_time;
		
		protected override void Awake()
		{
			base.Awake();
			
			uploadId = 0;
			
			// Fetches a security code on entering the game, with no callback.
			GameDispatcher.AddEventListener("ENTER_GAME", GetSafeIdAfterLogin);
		}
		
		private void GetSafeIdAfterLogin()
		{
			GetSafeId();
		}
		
		public bool SafeIdExist()
		{
			return !string.IsNullOrEmpty(safe_id);
		}

		private bool gettingSafeId = false;
        
		public void GetSafeId(SafeIdDelegate callback = null)
		{
			// The callback goes through a field; the coroutine copies it on its first step, which
			// StartCoroutine runs immediately.
			safeIdCallBack = callback;
		    StartCoroutine(GetSafeIdEnumerator());
		}
		
		
		private IEnumerator GetSafeIdEnumerator()
		{
			// The local copy keeps this request bound to its own callback even if a later
			// GetSafeId call replaces the field.
			SafeIdDelegate safeIdCallBack = this.safeIdCallBack;
			string safeIdUrl = HOST + "/api/safe/set";
			string uid = Global.Instance.role.id.ToString();
			string sid = Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString();
			string time = Global.Instance.systemTime.ToString();
			// Signature is MD5 over uid, sid, time and api_key concatenated; e.g. uid "100", sid
			// "3", time "7000" hashes "1003" + "7000" + api_key.
			string sign = Engine.MD5Hash.Get(uid + sid + time + api_key);
			WWWForm wwwf = new WWWForm();
			wwwf.AddField("uid", uid);
			wwwf.AddField("sid", sid);
			wwwf.AddField("time", time);
			wwwf.AddField("sign", sign);
			WWW request = new WWW(safeIdUrl, wwwf);
            yield return request;
			if(request.error == null)
			{
				GLogger.Log("获取安全码返回");
				JsonData jd = null;
				try { jd = JsonMapper.ToObject(request.text); }
				catch (Exception ex) { if(safeIdCallBack != null) safeIdCallBack(false); GLogger.LogError("获取Web安全码失败" + ex.StackTrace); }
				if(jd != null)
				{
				    int code = -10000;
				    try
				    {
				        code = int.Parse(jd["code"].ToString());
				        // A non-negative code means success; a missing "code" key throws and lands
				        // in the catch below.
				        if (code >= 0)
				        {
                            JsonData resultData = jd["safeid"];
                            // "safeid" is either a scalar or an array [id, expiry]; e.g. ["abc",
                            // 5000] sets safe_id "abc" and safe_id_time 5000. The scalar form
                            // leaves safe_id_time as it was.
                            if (resultData.IsArray)
                            {

                                safe_id = resultData[0].ToString();
                                if (resultData.Count > 1)
                                    safe_id_time = uint.Parse(resultData[1].ToString());
                            }
                            else
                                safe_id = resultData.ToString();
				            if(safeIdCallBack != null)
				                safeIdCallBack(true);
				        }
				        else
				        {
				            // If "msg" is missing the read throws before the callback runs, so the
				            // catch reports the failure instead, still only once.
				            string msg = jd["msg"].ToString();
                            if(safeIdCallBack != null)
                                safeIdCallBack(false);
                            GLogger.LogError("获取Web安全码失败" + msg);
				        }
				    }
				    catch (Exception e)
				    {
                        if(safeIdCallBack != null)
                            safeIdCallBack(false);
                        GLogger.LogError("获取Web安全码失败" + e.StackTrace);

				    }
				}
			}
			else
			{
				GLogger.LogError("获取Web安全码失败" + request.error);
				if(safeIdCallBack != null)
					safeIdCallBack(false);
			}
			// Runs on every path once the response has arrived.
			request.Dispose();
		}
  
		
		//发送一个录音数据
		public void UploadVoice(byte[] voice, UploadVoiceDelegate callback = null)
		{
			if(SafeIdExist())
			{
				// Reuse rule: with safe_id_time 5000, a systemTime of 5000 uploads directly and
				// 5001 fetches a new code first.
				if(safe_id_time ==0 
			       || Global.Instance.systemTime <= safe_id_time)
				{
				    StartCoroutine(UploadVoiceEnumerator(voice, callback));
				    return;
				}
			}
			// On a fetch failure the upload is not attempted and the caller gets (false, null).
			GetSafeId(delegate(bool success) {
				if(success)
				{
				    StartCoroutine(UploadVoiceEnumerator(voice, callback));
				}
				else if(callback != null)
					callback(false, null);
			});
		   
		}
		
		private IEnumerator UploadVoiceEnumerator(byte[] voice, UploadVoiceDelegate callback)
		{
			GLogger.Log("上传音频");
			string url = HOST  + "/push/upload/voice";
			string uid = Global.Instance.role.id.ToString();
			string sid = Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString();
			string  time = Global.Instance.systemTime.ToString();
			// Upload signatures differ from the code request: safe_id sits between sid and time,
			// and space_key replaces api_key.
			string sign = Engine.MD5Hash.Get( uid + sid + safe_id + time + space_key);
			WWWForm wwwf = new WWWForm();
			wwwf.AddField("uid", uid);
			wwwf.AddField("sid", sid);
			wwwf.AddField("time", time);
			wwwf.AddField("sign", sign);
			// The "id" field names the form field that carries the binary file.
			wwwf.AddField("id","msg");
			wwwf.AddBinaryData("msg",voice,"wavaudio.amr");
		    WWW request = new WWW(url, wwwf);
            yield return request;
			if(request.error == null)
			{
				GLogger.Log("上传音频返回 " + request.text);
				JsonData jd = null;
				try { jd = JsonMapper.ToObject(request.text); }
				catch (Exception ex) { if(callback != null) callback(false, ""); GLogger.LogError("上传音频失败" + ex.StackTrace); }
				if(jd != null)
				{
					try
					{
						int code = int.Parse(jd["code"].ToString());
						if(code >=0)
						{
							// The result is domain + path concatenated with no separator, e.g.
							// domain "d/" and path "a.amr" give "d/a.amr".
							string path = jd["path"].ToString();
							string domain = jd["domain"].ToString();
							if(callback != null)
								callback(true,domain+path);
						}
						else
						{
							string msg = jd["msg"].ToString();
							GLogger.LogError("上传音频失败" + msg+ "\n"+request.text);
							if(callback != null)
								callback(false,null);
						}
						
					}
					catch(Exception e)
					{
						if(callback != null)
							callback(false, "");
						GLogger.LogError("上传音频失败" + e.StackTrace);
						
					}
				}
			}
			else
			{
				GLogger.LogError("上传音频失败" + request.error);
				if(callback != null)
					callback(false, null);
			}
			request.Dispose();
		}

		//下载录音
		public void DownloadVoice(string voice_id, DownloadVoiceDelegate callback = null)
		{
			// A call made while busy returns without ever invoking its callback.
			if (downloadingVoice)
				return;
			downloadingVoice = true;
		    
			StartCoroutine(DownloadVoiceEnumerator(voice_id, callback));
		}
		
		private IEnumerator DownloadVoiceEnumerator(string voice_id, DownloadVoiceDelegate callback)
		{
			// voice_id is used directly as the request URL.
			WWW request = new WWW(voice_id);
			yield return request;
			if(request.error == null)
			{
				downloadingVoice = false;
				if(callback != null)
				{
					// The clip is decoded as compressed MPEG audio, and only when a callback
					// exists.
					AudioClip ac = request.GetAudioClipCompressed(false, AudioType.MPEG);
					callback(true, ac);
				}
			}
			else
			{
				APMSender.Send(APMData.DownloadVoiceError, "下载音频失败" + request.error + "url "+voice_id);
				GLogger.LogError("下载音频失败" + request.error);
				GLogger.LogError("url "+voice_id);
				downloadingVoice = false;
				if(callback != null)
				{
					callback(false, null);
				}
			}
			request.Dispose();
		}

        /// <summary>
        /// Overload that hands back the raw bytes. It shares downloadingVoice with the AudioClip
        /// overload, so only one voice download runs at a time across both.
        /// </summary>
        public void DownloadVoice(string voice_id, DownloadAmrDelegate callback = null)
        {
            if (downloadingVoice)
                return;
            downloadingVoice = true;

            StartCoroutine(DownloadVoiceEnumerator(voice_id, callback));
        }

        private IEnumerator DownloadVoiceEnumerator(string voice_id, DownloadAmrDelegate callback)
        {
            WWW request = new WWW(voice_id);
            yield return request;
            if (request.error == null)
            {
                downloadingVoice = false;
                if (callback != null)
                {
                    callback(true, request.bytes);
                }
            }
            else
            {
                GLogger.LogError("下载音频失败" + request.error);
                GLogger.LogError("url " + voice_id);
                downloadingVoice = false;
                if (callback != null)
                {
                    callback(false, null);
                }
            }
            request.Dispose();
        }

		//照片上传
		public int GetUploadId()
		{
			// Post-increment: the first call returns 0, then 1, and so on.
			return uploadId++;
		}
		
		/// <summary>
		/// Uses the same security-code reuse and refetch rule as UploadVoice.
		/// </summary>
		public void UploadImage(byte[] image, string fileName,UploadImageDelegate callback = null)
		{
			if(SafeIdExist())
			{
				if(safe_id_time ==0 
			       || Global.Instance.systemTime <= safe_id_time)
				{
				    StartCoroutine(UploadImageEnumerator(image,fileName, callback));
				    return;
				}
			}
			GetSafeId(delegate(bool success) {
				if(success)
				{
				    StartCoroutine(UploadImageEnumerator(image,fileName, callback));
				}
				else if(callback != null)
					callback(false, null);
			});
		        
		}
		
		private IEnumerator UploadImageEnumerator(byte[] image, string fileName, UploadImageDelegate callback)
		{
			string url = HOST + "/push/upload/img";
			string uid = Global.Instance.role.id.ToString();
			string sid = Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString();
			string time = Global.Instance.systemTime.ToString();
			string sign = Engine.MD5Hash.Get( uid + sid +  safe_id + time + space_key);
			WWWForm wwwf = new WWWForm();
			wwwf.AddField("uid", uid);
			wwwf.AddField("sid", sid);
			wwwf.AddField("time", time);
			wwwf.AddField("sign", sign);
			wwwf.AddField("id","img");
			// The form field name is "img" and the file name is the caller's fileName.
			wwwf.AddBinaryData("img",image,fileName);
		    WWW request = new WWW(url, wwwf);
			
            yield return request;
			if(request.error == null)
			{
				GLogger.Log("上传图片返回 " + request.text);
				JsonData jd = null;
				try { jd = JsonMapper.ToObject(request.text); }
				catch (Exception ex) { if(callback != null) callback(false, ""); GLogger.LogError("上传图片失败" + ex.StackTrace); }
				if(jd != null)
				{
					try
					{
						int code = int.Parse(jd["code"].ToString());
						if(code >=0)
						{
							string path = jd["path"].ToString();
							string domain = jd["domain"].ToString();
							if(callback != null)
								callback(true,domain+path);
						}
						else
						{
							string msg = jd["msg"].ToString();
							GLogger.LogError("上传图片失败"+" code "+code +" msg " +msg);
							if(callback != null)
								callback(false,null);
						}
						
					}
					catch(Exception e)
					{
						if(callback != null)
							callback(false, "");
						GLogger.LogError("上传图片失败" + e.StackTrace);
						
					}
				}
			}
			else
			{
				GLogger.LogError("上传图片失败" + request.error);
				if(callback != null)
					callback(false, null);
			}
			request.Dispose();
		}

		//下载图片
		public delegate void DownloadImageDelegate(bool success, byte[] img);
		/// <summary>
		/// Returns false without starting when a download is already running, and true once the
		/// coroutine has been started.
		/// </summary>
		public bool DownloadImage(string image_id, DownloadImageDelegate callback = null)
		{
			if(downloadingImage)
				return false;
			downloadingImage = true;
			StartCoroutine(DownloadImageEnumerator(image_id, callback));
			return true;
		}
		
		private IEnumerator DownloadImageEnumerator(string image_id, DownloadImageDelegate callback)
		{
		    WWW request = new WWW(image_id);
		    // Stored before the yield so GetDownloadImageRequestProgress can report progress while
		    // the download runs.
		    downloadImageRequest = request;
		    yield return request;
			if(request.error == null)
			{
				downloadingImage = false;
				if(callback != null)
					callback(true, request.bytes);
			}
			else
			{
				GLogger.LogError("下载图片失败" + request.error);
				GLogger.LogError("url "+image_id);
				downloadingImage = false;
				if(callback != null)
				{
					callback(false, null);
				}
			}
			request.Dispose();
		}

	    public float GetDownloadImageRequestProgress()
	    {
	        // Returns 0 until the first image download has started.
	        return downloadImageRequest == null ? 0f : downloadImageRequest.progress;
	    }

		public delegate void DownloadAmrDelegate(bool success, byte[] voice);
		public delegate void DownloadVoiceDelegate(bool success, AudioClip audioClip);
		public delegate void SafeIdDelegate(bool success);
		/// <summary>
		/// On success the string is the uploaded file's domain + path.
		/// </summary>
		public delegate void UploadImageDelegate(bool success, string img_id);
		public delegate void UploadVoiceDelegate(bool success, string voiceId);
	}
}
