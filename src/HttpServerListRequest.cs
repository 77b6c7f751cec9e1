/*
 * Fetches the server list over HTTP using the login data held by SDKCallBackManager and writes the
 * parsed reply back into that same HttpLoginData object. The servers and history are then handed
 * to ServerListMgr before SEVER_LIST_RESPONSE is dispatched. RequestServerList shows a wait
 * indicator and starts the request coroutine. An HTTP error, unparsable JSON, a nonzero code or an
 * exception while reading fields reports to APMSender and raises an alert whose callback calls
 * RequestServerList again. SaveSelectServer separately reports the chosen server id to the same
 * host and only logs the outcome.
 */
using UnityEngine;

public class HttpServerListRequest : SingletonMonoBehaviour<HttpServerListRequest>
{
    private const float REQUEST_TIME_OUT = 10;//单位为秒
    public void RequestServerList()
    {
        GameUI.ShowWaitLoading(LanguageMgr.Get("正在获取服务器列表"));
        StartCoroutine(WWWRequestServerList());
    }

    /// <summary>
    /// Alert callback that ignores flag and args, so whenever the alert invokes it a fresh request
    /// starts, with a new wait indicator.
    /// </summary>
    protected void RequestServerListAgain(int flag, object args)
    {
        RequestServerList();
    }

    /// <summary>
    /// Builds the auth URL from the shared login data, yields until the WWW download finishes, then
    /// either parses the body or reports the error.
    /// </summary>
    System.Collections.IEnumerator WWWRequestServerList()
    {
        HttpLoginData resultData = SDKCallBackManager.Instance.httpLoginData;
        //拼接服务器列表请求地址
        string uriName = string.IsNullOrEmpty(resultData.username) ? "" : System.Uri.EscapeDataString(resultData.username);
        string uriUid = string.IsNullOrEmpty(resultData.uid) ? "" : System.Uri.EscapeDataString(resultData.uid);
        string uriExt = string.IsNullOrEmpty(resultData.ext) ? "" : System.Uri.EscapeDataString(resultData.ext);
        string uriToken = string.IsNullOrEmpty(resultData.verifyToken) ? "" : System.Uri.EscapeDataString(resultData.verifyToken);
        string url;
        // Test logins call super_auth.php instead of auth.php. The query string is the same on
        // both branches.
        if (ApplicationManager.isTestLogin)
        {
            url = "http://" + resultData.authWebSite + "/super_auth.php?name=" + uriName +
            "&uid=" + uriUid + "&platform=" + resultData.platform + "&ext=" + uriExt + "&verifyToken=" + uriToken;
        }else
        {
            url = "http://" + resultData.authWebSite + "/auth.php?name=" + uriName +
            "&uid=" + uriUid + "&platform=" + resultData.platform + "&ext=" + uriExt + "&verifyToken=" + uriToken;
        }

        // Logs the URL cut just before &verifyToken=, which keeps the token out of the log.
        // IndexOf always finds that text because both branches append it.
        GLogger.Log("开始获取服务器列表：" + url.Substring(0, url.IndexOf("&verifyToken=")));
        // The t value is the current time as a file-time tick count, so each request URL differs
        // from the previous one.
        var www = new WWW(url + "&t=" + System.DateTime.Now.ToFileTimeUtc());
        yield return www;

        GLogger.Log("获取服务器列表返回");
        if (www.error == null)
        {
            if (www.text != null)
            {
                GLogger.Log("开始解析服务器列表json");
                ParseServerListJson(www.text);
            }
        }
        else // error
        {
            APMSender.Send(1120, "请求服务器列表出错：" + www.error);
            GLogger.LogError("请求服务器列表出错：" + www.error);
            GameUI.Alert("请求服务器数据失败", "失败提示", UIAlert.OK, RequestServerListAgain, "重新尝试", "取消", null, true);
        }
    }

    /// <summary>
    /// Parses in two guarded stages. A syntax failure alerts and returns. Field reading then runs
    /// in its own try, so a FormatException from any int.Parse or uint.Parse on a field produces
    /// the same alert and retry offer.
    /// </summary>
    void ParseServerListJson(string jsonText)
    {
        LitJson.JsonData jasonData = null;
        try
        {
            jasonData = LitJson.JsonMapper.ToObject(jsonText);
        }
        catch (System.Exception e)
        {
            APMSender.Send(1130, "解析验证数据失败:" + jsonText);
            GLogger.LogError(e + "\n详细内容：\n" + jsonText);
            GameUI.Alert("解析验证数据失败[" + e.Message + "]，是否重试？", "失败提示", UIAlert.OK, RequestServerListAgain, "重新尝试", "取消", null, true);
            return;
        }
        if (jasonData != null)
        {
            try
            {
                HttpLoginData httpLoginData = SDKCallBackManager.Instance.httpLoginData;
                // A missing or null code defaults to "0", which counts as success. Any other value
                // skips the field reading and shows the error alert with the code.
                httpLoginData.code = int.Parse(GetJsonValue(jasonData, "code", "0"));
                if (httpLoginData.code == 0)
                {
                    httpLoginData.uid = GetJsonValue(jasonData, "uid");
                    httpLoginData.username = GetJsonValue(jasonData, "name");
                    httpLoginData.suid = GetJsonValue(jasonData, "suid");
                    // uint.Parse throws on negative or non-numeric text, and that exception lands
                    // in the catch below.
                    httpLoginData.timestamp = uint.Parse(GetJsonValue(jasonData, "timestamp", "0"));
                    httpLoginData.channel = uint.Parse(GetJsonValue(jasonData, "channel", "0"));
                    httpLoginData.ticket = GetJsonValue(jasonData, "ticket");
                    // oauth is stored as serialized JSON text, not a plain value, because
                    // GetToJsonValue calls ToJson.
                    httpLoginData.oauth = GetToJsonValue(jasonData, "oauth");
                    // A HistoryData is built only when both the server and time keys exist. A null
                    // value for either leaves id at -1 or time empty, and ServerListMgr treats id
                    // -1 as no history selection.
                    if (jasonData.Keys.Contains("history"))
                    {
                        LitJson.JsonData history = jasonData["history"];
                        if (history != null && history.Keys.Contains("server") && history.Keys.Contains("time"))
                        {
                            httpLoginData.history = new HistoryData();
                            httpLoginData.history.id = -1;
                            httpLoginData.history.time = "";
                            if (history["server"] != null)
                            {
                                httpLoginData.history.id = int.Parse(history["server"].ToString());
                            }
                            if (history["time"] != null)
                            {
                                httpLoginData.history.time = history["time"].ToString();
                            }
                        }
                    }
                    if (jasonData["server_list"].IsArray)
                    {
                        // Each array element becomes one ServerData at the same index. Numeric
                        // fields fall back to 0 when their key is missing or null.
                        httpLoginData.server_list = new ServerData[jasonData["server_list"].Count];
                        for (int i = 0; i < jasonData["server_list"].Count; i++)
                        {
                            LitJson.JsonData jsonData_node = jasonData["server_list"][i];
                            ServerData serverData = new ServerData();

                            serverData.id = int.Parse(GetJsonValue(jsonData_node, "server", "0"));
                            serverData.name = GetJsonValue(jsonData_node, "name");
                            serverData.ip = GetJsonValue(jsonData_node, "ip");
                            serverData.port = int.Parse(GetJsonValue(jsonData_node, "port", "0"));
                            serverData.bgp_ip = GetJsonValue(jsonData_node, "bgp_ip");
                            serverData.bgp_port = int.Parse(GetJsonValue(jsonData_node, "bgp_port", "0"));
                            serverData.flag = int.Parse(GetJsonValue(jsonData_node, "flag", "0"));
                            serverData.marks = int.Parse(GetJsonValue(jsonData_node, "marks", "0"));
                            serverData.app_host = GetJsonValue(jsonData_node, "app_host");
                            // is_test is read only on stable builds and counts as true only for
                            // the value 1. Otherwise isTest keeps its default of true.
                            if(ContextManager.versionType == ContextManager.VERSION_STABLE
                                && jsonData_node.Keys.Contains("is_test"))
                            {
                                serverData.isTest = int.Parse(jsonData_node["is_test"].ToString()) == 1;
                            }
                            if (jsonData_node.Keys.Contains("tips"))
                            {
                                serverData.tips = jsonData_node["tips"].ToString();
                            }
                            httpLoginData.server_list[i] = serverData;
                        }
                    }
                    // InitServerList must sort the list and pick the selected server before the
                    // event fires, because the SEVER_LIST_RESPONSE handler reads serverList[0].
                    GameUI.HideWaitLoading();
                    ServerListMgr.Instance.InitServerList(httpLoginData.server_list, httpLoginData.history);
                    GameDispatcher.Dispatch("SEVER_LIST_RESPONSE");
                }
                else
                {
                    APMSender.Send(1140, "登录验证出错:" + httpLoginData.code);
                    GameUI.Alert("登录验证出错[" + httpLoginData.code + "]，是否重试？", "失败提示", UIAlert.OK, RequestServerListAgain, "重新尝试", "取消", null, true);
                }
            }
            catch (System.Exception e)
            {
                APMSender.Send(1130, "解析验证数据失败:" + jsonText);
                GLogger.LogError(e + "\n详细内容：\n" + jsonText);
                GameUI.Alert("解析验证数据失败[" + e.Message + "]，是否重试？", "失败提示", UIAlert.OK, RequestServerListAgain, "重新尝试", "取消", null, true);
            }
        }
    }

    /// <summary>
    /// Returns the property's ToString text, or defaultValue when the value is null or the key is
    /// missing (the missing case is also logged as an error). Example: for {"port":8001}, key port
    /// gives "8001"; without port, the call sites that pass "0" get "0".
    /// </summary>
    string GetJsonValue(LitJson.JsonData mData, string propName, string defaultValue = "")
    {
        if (mData.Keys.Contains(propName))
        {
            if (mData[propName] == null)
            {
                return defaultValue;
            }
            else
            {
                return mData[propName].ToString();
            }
        }
        else
        {
            GLogger.LogError("JsonData can not find key : " + propName);
            return defaultValue;
        }
    }

    /// <summary>
    /// Works like GetJsonValue but serializes the value with ToJson, so an object comes back as
    /// JSON text. A null value returns an empty string rather than defaultValue.
    /// </summary>
    string GetToJsonValue(LitJson.JsonData mData, string propName, string defaultValue = "")
    {
        if (mData.Keys.Contains(propName))
        {
            if (mData[propName] == null)
            {
                return string.Empty;
            }
            else
            {
                return mData[propName].ToJson();
            }
        }
        else
        {
            GLogger.LogError("JsonData can not find key : " + propName);
            return defaultValue;
        }
    }

    /// <summary>
    /// Starts the coroutine and returns at once; no result reaches the caller.
    /// </summary>
    public void SaveSelectServer(int severid)
    {
        StartCoroutine(WWWSaveSelectServer(severid));
    }

    /// <summary>
    /// Sends the chosen server id together with the platform, suid and channel from the login data.
    /// Failures are only logged and sent to APMSender, with no alert or retry.
    /// </summary>
    System.Collections.IEnumerator WWWSaveSelectServer(int severid)
    {

        HttpLoginData resultData = SDKCallBackManager.Instance.httpLoginData;
        //拼接服务器列表请求地址
        string url = "http://" + resultData.authWebSite + "/update_history.php?platform=" + resultData.platform +
            "&suid=" + resultData.suid + "&server=" + severid + "&bitch=" + resultData.channel;


        GLogger.Log("请求记录选择的服务器：" + url);
        var www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            GLogger.Log("请求记录服务器返回：" + www.text);
        }
        else // error
        {
            APMSender.Send(1150, "请求记录服务器失败：" + www.error);
            GLogger.LogError("请求记录服务器失败：" + www.error);
        }
    }
}
