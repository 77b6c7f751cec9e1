/*
 * Plain stand-in for the crash-reporting SDK (Bugly), written from the game's calls: it takes the
 * settings and logs the game hands it and writes them to the log through UnityEngine.Debug.
 * Nothing is reported anywhere. Messages go out as plain log lines (never as errors), so a
 * message that the game forwards from its own error log does not come back to it as a new error.
 */
using UnityEngine;

public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log("Bugly: debug mode " + enable);
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Debug.Log("Bugly: channel " + channel + ", version " + version + ", user " + user + ", delay " + delay);
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("Bugly: init with app id " + appId);
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level)
    {
        Debug.Log("Bugly: auto report from " + level);
    }

    public static void ConfigAutoQuitApplication(bool autoQuit)
    {
        Debug.Log("Bugly: auto quit " + autoQuit);
    }

    public static void RegisterLogCallback(LogCallbackDelegate handler)
    {
        Debug.Log("Bugly: log callback " + (handler == null ? "cleared" : "registered"));
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        Debug.Log("Bugly [" + level + "]: " + message);
    }
}
