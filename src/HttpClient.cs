/*
 * Issues one Unity WWW request per use, as a GET or as a POST when a form is given, and reports
 * success, error or timeout through a single callback. A coroutine waits on the WWW while Update
 * adds frame time to a tick counter. Whichever side finishes first disposes the WWW and then
 * either retries through Request or invokes the callback and hands the component back to
 * HttpManager's pool. Retry counting lives in fields that survive between requests, so Reset must
 * run before each reuse.
 */
using System.Collections;
using Engine;
using UnityEngine;

public class HttpClient:MonoBehaviour {

	private WWW _www;
	//请求地址
	private string _url;
	//参数
	private WWWForm _wwwForm;
	//回调方法
	private OnCallBack _callBack;
	//当前下载次数
	private int _tryLoadCount;

	//重置
	public void Reset() {
		// -1 is the idle sentinel: Update only counts time while the tick is zero or more.
		_loadingTick = -1;
		_tryLoadCount = 0;
		_loadingTimeOut = 10;
		_tryCount = 0;
		_callBack = null;
	}
	
	//请求超时时间
	private float _loadingTick = -1;
	/// <summary>
	/// Measured in seconds, because Update compares it with summed Time.deltaTime.
	/// </summary>
	private float _loadingTimeOut = 10;
	public float timeOut {
		set{
			_loadingTimeOut = value;
		}
	}

	//尝试下载次数
	private int _tryCount;
	public int tryCount {
		set {
			_tryCount = value;
		}
	}
	public delegate void OnCallBack(HttpResponseData reponse);
	
	//普通请求方式
	public void Request(string url,OnCallBack callBack) {
		StartCoroutine(HttpRequest(url, null,callBack));
	}

	//POST提交
	public void Request(string url,WWWForm wwwForm ,OnCallBack callBack) {
		StartCoroutine(HttpRequest(url, wwwForm ,callBack));
	}

	protected IEnumerator HttpRequest(string url, WWWForm wwwForm ,OnCallBack callBack) {
		//设置回调方法
		_callBack = callBack;
		
		_url = url;
		_wwwForm = wwwForm;
		// Starting at zero arms the timeout clock in Update.
		_loadingTick = 0f;
		//构类WWW对象
		if (_wwwForm == null) {
			_www = new WWW(url);
		} else {
			_www = new WWW(url, _wwwForm);
		}
		
		yield return _www;
		
		// Stopping the clock here keeps Update from timing out a request that has already
		// answered.
		_loadingTick = -1;
		
		if (_www != null) {
			HttpResponseData data = new HttpResponseData();
			if (string.IsNullOrEmpty(_www.error)) {
				//下载成功
				data.state = HttpState.Success;
				data.text = _www.text;
				data.data = _www.bytes;
				_www.Dispose();
				_www = null;
				
				if (_callBack != null) {
					_callBack(data);
				}
				
				HttpManager.Instance.DestroyHttpClient(this);
			} else {
				//下载失败
				_www.Dispose();
				_www = null;
				// Retries happen only while fewer than _tryCount have been made. With tryCount 2
				// the counter goes 0, 1, 2, and the third failure reports Error.
				if (_tryCount > 0 && _tryLoadCount < _tryCount) {
					//重新下载
					_tryLoadCount ++;
					Request(url, wwwForm ,callBack);
				} else {
					//下载失败
					data.state = HttpState.Error;
					if (_callBack != null) {
						_callBack(data);
					}
					
					HttpManager.Instance.DestroyHttpClient(this);
				}
				
			}
		}
	}
	
	//下载的状态
	public enum HttpState {
		Success,//成功完成。
		TimeOut,//连接超时。
		Error,//请求失败。
	}
	
	//返回下载结果
	public struct HttpResponseData {
		//状态
		public HttpState state;
		//二进制数据
		public byte[] data;
		//文字
		public string text;
		//错误编码
		public string error;
	}
	
	//下载超时
	public void Update() {
		if (_loadingTick >= 0) {
			_loadingTick += Time.deltaTime;//Time.deltaTime 上一帧所用的时间
			if (_loadingTick >= _loadingTimeOut) {
				//下载超时
				_loadingTick = -1;
				_www.Dispose();
				_www = null;
				if (_tryCount > 0 && _tryLoadCount < _tryCount) {
					//重新下载
					_tryLoadCount ++;
					Request(_url, _wwwForm ,_callBack);
				} else {
					HttpResponseData data = new HttpResponseData();
					//下载超时
					data.state = HttpState.TimeOut;
					if (_callBack != null) {
						_callBack(data);
					}
					
					HttpManager.Instance.DestroyHttpClient(this);
				}
			}
		}
	}
}
