/*
 * Sends every log call to the native SDK as one formatted text line through FNSdk.current.Log,
 * while exposing the Unity ILogger and ILogHandler members. All overloads funnel into the
 * four-argument Log, which fills in LogType.Log and the tag "INFO" or "FORMAT" when the caller
 * gives none. The filter type, the enabled flag and the handler are plain stored values. Only the
 * context-taking LogException and LogFormat overloads hand work to the handler, and nothing stops
 * a line from being sent. Dispose has nothing to release.
 */
using System;
using UnityEngine;

public class LoggerIOSImpl : ILogger, ILogHandler {

    private LogType mLogType;
    private bool mLogEnabled = false;
    private ILogHandler mLogHandler;

    public LoggerIOSImpl() {
    }

    public void Dispose() {
    }

    #region ILogger 成员
    public LogType filterLogType {
        get {
            return mLogType;
        }
        set {
            mLogType = value;
        }
    }

    public bool logEnabled {
        get {
            return mLogEnabled;
        }
        set {
            mLogEnabled = value;
        }
    }

    public ILogHandler logHandler {
        get {
            return mLogHandler;
        }
        set {
            mLogHandler = value;
        }
    }

    /// <summary>
    /// Relies on Unity's LogType order (Error 0, Assert 1, Warning 2, Log 3, Exception 4). With
    /// filterLogType set to Warning, Error, Assert and Warning pass, while Log and Exception are
    /// refused.
    /// </summary>
    public bool IsLogTypeAllowed(LogType logType) {
        return logType <= mLogType;
    }

    public void Log(object message) {
        Log(LogType.Log, "INFO", message, null);
    }

    public void Log(LogType logType, object message) {
        Log(logType, "INFO", message, null);
    }

    public void Log(string tag, object message) {
        Log(LogType.Log, tag, message, null);
    }

    public void Log(LogType logType, object message, UnityEngine.Object context) {
        Log(logType, "INFO", message, context);
    }

    public void Log(LogType logType, string tag, object message) {
        Log(logType, tag, message, null);
    }

    public void Log(string tag, object message, UnityEngine.Object context) {
        Log(LogType.Log, tag, message, context);
    }

    public void Log(LogType logType, string tag, object message, UnityEngine.Object context) {
        // Builds "[tag：HH:mm:ss](context)message\r\n" with a full-width colon after the tag. For
        // tag "NET", message "ok" and no context at 14:05:09 it yields "[NET：14:05:09]ok\r\n". A
        // null context or message becomes an empty piece instead of throwing.
        string[] msg = { "[" + tag + "：", DateTime.Now.ToString("HH:mm:ss"), "]", context == null ? "" : "(" + context.ToString() + ")", message == null ? "" : message.ToString(), "\r\n" };
        FNSdk.current.Log(string.Concat(msg));
    }

    public void LogError(string tag, object message) {
        Log(LogType.Error, tag, message, null);
    }

    public void LogError(string tag, object message, UnityEngine.Object context) {
        Log(LogType.Error, tag, message, context);
    }

    public void LogException(Exception exception) {
        // Always sent as an Error line tagged "Exception", with the message and stack trace split
        // by a newline. The handler is never consulted here.
        Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, null);
    }

    public void LogException(Exception exception, UnityEngine.Object context) {
        // With a handler set, the exception goes only to that handler and is not sent to the SDK
        // by this class.
        if (mLogHandler != null) {
            mLogHandler.LogException(exception, context);
        } else {
            Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, context);
        }
    }

    public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args) {
        if (mLogHandler != null) {
            mLogHandler.LogFormat(logType, context, format, args);
        } else {
            // string.Format throws FormatException if the format refers to more placeholders than
            // args supplies.
            Log(logType, "FORMAT", string.Format(format, args), context);
        }
    }

    public void LogFormat(LogType logType, string format, params object[] args) {
        Log(logType, "FORMAT", string.Format(format, args), null);
    }

    public void LogWarning(string tag, object message) {
        Log(LogType.Warning, tag, message, null);
    }

    public void LogWarning(string tag, object message, UnityEngine.Object context) {
        Log(LogType.Warning, tag, message, context);
    }
    #endregion
}
