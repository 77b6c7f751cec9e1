/*
 * Plain stand-in for the crash-reporting SDK (Bugly), written from the game's calls: it takes the
 * settings and logs the game hands it and writes them to the log through UnityEngine.Debug.
 * Once initialised it listens to the engine's log: each message at or above the auto-report level
 * is printed as reported (nothing is sent anywhere), and each message goes to the registered log
 * callback. What the callback and the stand-in log meanwhile is neither reported nor handed on.
 * Its own lines are plain log lines (never errors).
 */
using UnityEngine;

public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    static LogSeverity s_ReportLevel = LogSeverity.LogError;
    static LogCallbackDelegate s_Callback;
    [System.ThreadStatic] static bool s_Handling;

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
        Application.logMessageReceived -= OnLog;
        Application.logMessageReceived += OnLog;
    }

    static void OnLog(string condition, string stackTrace, LogType type)
    {
        if (s_Handling) return;
        s_Handling = true;
        try
        {
            LogSeverity severity = type == LogType.Exception ? LogSeverity.LogException : LogSeverity.LogError;
            if ((type == LogType.Error || type == LogType.Exception) && severity >= s_ReportLevel)
            {
                Debug.Log("Bugly: report " + severity + ": " + condition);
            }
            if (s_Callback != null) s_Callback(condition, stackTrace, type);
        }
        finally
        {
            s_Handling = false;
        }
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level)
    {
        Debug.Log("Bugly: auto report from " + level);
        s_ReportLevel = level;
    }

    public static void ConfigAutoQuitApplication(bool autoQuit)
    {
        Debug.Log("Bugly: auto quit " + autoQuit);
    }

    public static void RegisterLogCallback(LogCallbackDelegate handler)
    {
        Debug.Log("Bugly: log callback " + (handler == null ? "cleared" : "registered"));
        s_Callback = handler;
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        Debug.Log("Bugly [" + level + "]: " + message);
    }
}
