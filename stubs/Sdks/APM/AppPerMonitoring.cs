/*
 * Plain stand-in for the app-performance SDK (APM), written from the game's calls: one shared
 * report whose fields the game fills; Run writes the report to the log through UnityEngine.Debug
 * instead of sending it to apiUrl.
 */
using UnityEngine;

public class AppPerMonitoring
{
    static AppPerMonitoring s_Inst;

    public static AppPerMonitoring Inst
    {
        get
        {
            if (s_Inst == null)
            {
                s_Inst = new AppPerMonitoring();
            }
            return s_Inst;
        }
    }

    public string apiUrl;
    public int code;
    public int f_code;
    public string code_msg;
    public int server_id;
    public int uid;
    public string did;
    public string device;
    public string device_name;
    public string game_version;
    public string os;
    public string os_version;
    public string Mno;
    public string Nm;

    public void Run()
    {
        Debug.Log("APM report to " + apiUrl + ": code=" + code + " f_code=" + f_code + " msg=" + code_msg
            + " server_id=" + server_id + " uid=" + uid + " did=" + did + " device=" + device
            + " device_name=" + device_name + " game_version=" + game_version + " os=" + os
            + " os_version=" + os_version + " mno=" + Mno + " nm=" + Nm);
    }
}
