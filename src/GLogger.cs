/*
 * The game's log front: every line goes to UnityEngine.Debug at its level (log, warning, error,
 * exception). SetLogEnable takes a level in LogType order (Error 0 ... Log 3): lines of a higher
 * level are dropped, and -1 drops every line, which is what a stable release without the test
 * switch and a full disk ask for. Outside EditorMode (a release build) each line is also handed
 * to LoggerImpl, which keeps the day's log file on the device.
 */
using System;
using UnityEngine;

public class GLogger
{
    /// <summary>
    /// True in the editor and test builds; GameStarter clears it for the stable version.
    /// </summary>
    public static bool EditorMode = true;

    private static int mLogLevel = (int)LogType.Log;
    private static LoggerImpl mFileLogger;

    public static void SetLogEnable(int level)
    {
        mLogLevel = level;
    }

    public static void Log(object message)
    {
        if (mLogLevel < (int)LogType.Log)
        {
            return;
        }
        Debug.Log(message);
        WriteFile(LogType.Log, message);
    }

    public static void LogWarning(object message)
    {
        if (mLogLevel < (int)LogType.Warning)
        {
            return;
        }
        Debug.LogWarning(message);
        WriteFile(LogType.Warning, message);
    }

    public static void LogError(object message)
    {
        if (mLogLevel < (int)LogType.Error)
        {
            return;
        }
        Debug.LogError(message);
        WriteFile(LogType.Error, message);
    }

    public static void LogError(string format, params object[] args)
    {
        // A plain message comes here too (a string argument prefers this overload), so it is
        // formatted only when arguments were given; texts such as JSON keep their braces.
        LogError(args.Length == 0 ? (object)format : string.Format(format, args));
    }

    public static void LogException(Exception e)
    {
        if (mLogLevel < (int)LogType.Error)
        {
            return;
        }
        Debug.LogException(e);
        if (!EditorMode)
        {
            FileLogger().LogException(e);
        }
    }

    private static void WriteFile(LogType logType, object message)
    {
        if (!EditorMode)
        {
            FileLogger().Log(logType, message);
        }
    }

    private static LoggerImpl FileLogger()
    {
        if (mFileLogger == null)
        {
            mFileLogger = new LoggerImpl();
        }
        return mFileLogger;
    }
}
