/*
 * On Android, keeps one log file per day under persistentDataPath/logs and appends each formatted
 * line to it. At construction it deletes every other file in that folder. On other platforms, or
 * if setup throws, the writer stays null and every Log call does nothing. All overloads funnel
 * into the four-argument Log, which writes and flushes the line and also forwards
 * LogType.Exception lines to Bugly. A disk-full IOException makes it call
 * GLogger.SetLogEnable(-1). Dispose, also run by the finalizer, closes the writer and then the
 * stream.
 */
using System;
using System.IO;
using UnityEngine;

public class LoggerImpl : ILogger, ILogHandler {
    private FileStream mFile;
    private BinaryWriter mFileWriter;

    private LogType mLogType;
    private bool mLogEnabled = false;
    private ILogHandler mLogHandler;

    public LoggerImpl() {
        if (Application.platform == RuntimePlatform.Android) {
            try {
                DateTime now = DateTime.Now;
                string path = Application.persistentDataPath + "/logs/";
                if (!Directory.Exists(path)) {
                    Directory.CreateDirectory(path);
                }
                string time = now.ToString("yyyy-MM-dd");
                string logFile = path + "log_" + time + ".log";
                string[] logNames = FileTools.GetFileNames(path);
                if (logNames != null) {
                    foreach (string name in logNames) {
                        // Any name that does not contain today's yyyy-MM-dd string is deleted, so
                        // only the current day's file survives a restart. Each failed delete is
                        // ignored on its own, so one locked file stops neither the sweep nor the
                        // file opening below.
                        if (name != null && name.IndexOf(time) == -1) {
                            try {
                                File.Delete(name);
                            }
                            catch (Exception) {
                            }
                        }
                    }
                }
                // FileMode.Append creates the file if it is missing and seeks to its end, so
                // several runs on the same day add to one file.
                mFile = new FileStream(logFile, FileMode.Append);
                mFileWriter = new BinaryWriter(mFile);
            }
            catch (Exception e) {
                // Reaching here leaves mFileWriter null, which turns file logging off for the
                // whole life of this instance.
                BuglyAgent.PrintLog(LogSeverity.LogException, e.Message);
            }
        }
    }

    ~LoggerImpl() {
        Dispose();
    }

    public void Dispose() {
        // BinaryWriter.Close also closes the stream it wraps, so closing mFile afterwards is a
        // second, harmless close. Nulling both fields makes a later Dispose or the finalizer do
        // nothing.
        if (mFileWriter != null) {
            mFileWriter.Close();
            mFileWriter = null;
        }
        if (mFile != null) {
            mFile.Close();
            mFile = null;
        }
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
        if (mFileWriter != null) {
            try {
                string[] msg = { "[" + tag + "：", DateTime.Now.ToString("HH:mm:ss"), "]", context == null ? "" : "(" + context.ToString() + ")", message == null ? "" : message.ToString(), "\r\n" };
                // Write(char[]) writes the encoded characters with no length prefix, unlike
                // Write(string), so the file stays plain text. Flushing after every line keeps
                // earlier lines on disk if the process dies.
                mFileWriter.Write(string.Concat(msg).ToCharArray());
                mFileWriter.Flush();
                // The LogException overloads here pass LogType.Error, so only direct Log or
                // LogFormat calls with LogType.Exception reach Bugly.
                if (logType == LogType.Exception) {
                    BuglyAgent.PrintLog(LogSeverity.LogError, string.Concat(msg));
                }
            }
            catch (IOException e) {
                // Only IOException is caught. Any other IOException drops the line silently, and
                // the disk-full case is recognised purely by its message text.
                if (e.Message.IndexOf("Disk full") >= 0) {
                    GLogger.SetLogEnable(-1);
                }
            }
        }
    }

    public void LogError(string tag, object message) {
        Log(LogType.Error, tag, message, null);
    }

    public void LogError(string tag, object message, UnityEngine.Object context) {
        Log(LogType.Error, tag, message, context);
    }

    public void LogException(Exception exception) {
        Log(LogType.Error, "Exception", exception.Message + "：\n" + exception.StackTrace, null);
    }

    public void LogException(Exception exception, UnityEngine.Object context) {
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
