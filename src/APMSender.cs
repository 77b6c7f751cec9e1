/*
 * Fills the shared AppPerMonitoring instance with one report, then calls Run to send it. The
 * report holds the error code and message, the selected server, the parsed player id, device
 * details, the resource version, the OS split into type and version, the carrier and the network
 * type. Each call overwrites the singleton's previous values. Any exception is caught and logged,
 * so Send never throws to its caller.
 */
using System;
using UnityEngine;

public class APMSender
{
    public static void Send(int code, string code_msg)
    {
        try
        {
            AppPerMonitoring.Inst.apiUrl = "http://apm.example/api/apm/APM_APP_ID";
            AppPerMonitoring.Inst.code = code;
            // Reports server 0 when no server has been selected.
            AppPerMonitoring.Inst.server_id = Singleton<ServerListMgr>.Instance.currentSelectedServer == null ? 0 : Singleton<ServerListMgr>.Instance.currentSelectedServer.id;
            if (string.IsNullOrEmpty(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid))
            {
                AppPerMonitoring.Inst.uid = 0;
            }
            else
            {
                // A non-numeric or out-of-range uid makes int.Parse throw, so it is reported as 0
                // rather than aborting the whole report.
                try
                {
                    AppPerMonitoring.Inst.uid = int.Parse(SingletonMonoBehaviour<SDKCallBackManager>.Instance.httpLoginData.uid);
                }
                catch (Exception)
                {
                    AppPerMonitoring.Inst.uid = 0;
                }
            }
            AppPerMonitoring.Inst.code_msg = code_msg;
            AppPerMonitoring.Inst.did = SystemInfo.deviceUniqueIdentifier;
            AppPerMonitoring.Inst.device = "android";
            AppPerMonitoring.Inst.device_name = SystemInfo.deviceName;
            AppPerMonitoring.Inst.game_version = ContextManager.curentResVersion == null ? "" : ContextManager.curentResVersion.ToString();
            string os = SystemInfo.operatingSystem;
            string osType = "";
            string osVersion = "";
            // For example, "Android OS 10 / API-29" is cut at '/' to "Android OS 10 ", which
            // becomes "Android-10 " and splits into type "Android" and version "10 ", trailing
            // space kept; any other shape leaves both empty.
            if (!string.IsNullOrEmpty(os))
            {
                string[] p_os_s = os.Split('/');
                if (p_os_s != null && p_os_s.Length > 1)
                {
                    string ox = p_os_s[0];
                    ox = ox.Replace(" OS ", "-");
                    string[] p_os_x_s = ox.Split('-');
                    if (p_os_x_s != null && p_os_x_s.Length == 2)
                    {
                        osType = p_os_x_s[0];
                        osVersion = p_os_x_s[1];
                    }
                }
            }
            AppPerMonitoring.Inst.os = osType;
            AppPerMonitoring.Inst.os_version = osVersion;
            AppPerMonitoring.Inst.Mno = FNSdk.current.GetSimOperator();
            AppPerMonitoring.Inst.Nm = FNSdk.current.GetNetType();
            AppPerMonitoring.Inst.f_code = 1300;
            AppPerMonitoring.Inst.Run();
        }
        catch (Exception e)
        {
            GLogger.LogError("APMSender报错：" + e.Message);
        }
    }
}
