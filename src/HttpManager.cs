using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;


public class HttpManager:Singleton<HttpManager> {
	
	private List<HttpClient> unusedHttp = new List<HttpClient>();
	
	//线程异步Sync + Loom
	public void WebHttpGet(string Url, string Querydata, Action<string> callBack)
	{
		GLogger.Log ("url:" + Url + "   "+ Querydata);
		Loom.RunAsync(() =>
		              {
			try{
				// The question mark is added only when Querydata is non-empty, so path with a=1
				// becomes path?a=1, while an empty query leaves the URL unchanged.
				HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(Url + (Querydata == string.Empty ? string.Empty : "?") + Querydata);
				
				webReq.Method = "GET";
				webReq.ContentType = "text/html;charset=UTF-8";
				webReq.Timeout = 10000; //10 秒
				
				string retString;
				using (HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse())
				using (Stream s = webResp.GetResponseStream())
				using (StreamReader sr = new StreamReader(s, Encoding.GetEncoding("utf-8")))
				{
					retString = sr.ReadToEnd();   //取得返回的数据
					
					sr.Close();
					s.Close();
				}
				
				// The callback is queued to the main thread, so it may touch Unity objects.
				Loom.QueueOnMainThread(()=>{
					callBack(retString);
				});
				
			} catch (System.Net.WebException webEx){
				{
					// A failed request still answers, with null, so the caller stops waiting.
					Loom.QueueOnMainThread(()=> {
						GLogger.Log("HttpGetLoomSync WebException:" + webEx.Status);
						callBack(null);
					});
				}
			}
		});
	}
	
	
	
	public void WebHttpPost(string Url, string postDataStr){
		Loom.RunAsync(() =>{
			HttpWebRequest request = null;
			request = WebRequest.Create(Url) as HttpWebRequest;
			// Forces HTTP/1.0 and sends the UTF-8 bytes of postDataStr as the body. The reply is
			// only logged, not returned to any caller.
			request.ProtocolVersion = HttpVersion.Version10;
			request.Method = "POST";
			request.Timeout = 10000; //10 秒
			request.ContentType = "application/x-www-form-urlencoded";
			try
			{
				string response = null;
				Byte[] postData = Encoding.UTF8.GetBytes(postDataStr);
				using (Stream postStream = request.GetRequestStream())
				{
					postStream.Write(postData, 0, postData.Length);
				}
				using (StreamReader responseStream = new StreamReader(request.GetResponse().GetResponseStream()))
				{
					response = responseStream.ReadToEnd();
				}
				
				Loom.QueueOnMainThread(()=>{
					Debug.Log("HttpPostLoomSync DispatchEvent:");
					Debug.Log("HttpPostLoomSync retString:" + response);
				});
			}catch (System.Net.WebException webEx){
				{
					Loom.QueueOnMainThread(()=> {
						Debug.Log("HttpPostLoomSync WebException:" + webEx.Status);
						
					});
				}
			}
		});
	}
	
	public void Request(string url, HttpClient.OnCallBack onCallBack){
		HttpClient httpClient = GetHttpClient();
		httpClient.Reset();
		httpClient.tryCount = 0;
		httpClient.Request(url, onCallBack);
	}
	
	public void DestroyHttpClient(HttpClient httpClient) {
		// The Contains check keeps a client from entering the pool twice, which would let
		// GetHttpClient hand it to two requests.
		if (!unusedHttp.Contains(httpClient)) {
			unusedHttp.Add(httpClient);
		}
	}
	
	protected HttpClient GetHttpClient() {
		HttpClient httpClient;
		if (unusedHttp.Count > 0) {
			httpClient = unusedHttp[0];
			unusedHttp.RemoveAt(0);
			GameUtility.SetActiveSelf(httpClient.gameObject, true);
		} else {
			GameObject go = new GameObject("HttpClient");
			httpClient = go.AddComponent<HttpClient>();
		}
		return httpClient;
	}
}
