// Engine stand-in: logging to the console, with the log callbacks that Application offers.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        void Log(LogType logType, object message);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        bool Allowed(LogType t) { return logEnabled && (t == LogType.Exception || t <= filterLogType); }
        public void Log(LogType logType, object message) { if (Allowed(logType)) logHandler.LogFormat(logType, null, "{0}", message); }
        public void LogException(Exception exception) { if (logEnabled) logHandler.LogException(exception, null); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (Allowed(logType)) logHandler.LogFormat(logType, context, format, args); }
    }

    /// <summary>Writes to the console and tells Application's log listeners.</summary>
    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Write(logType, text, Environment.StackTrace);
        }
        public void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
        internal static void Write(LogType type, string text, string stack)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            lock (Console.Out) Console.WriteLine(prefix + text + (type == LogType.Exception ? "\n" + stack : ""));
            if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert) EngineHost.NoteError(type, text);
            Application.Notify(text, stack, type);
        }
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());

        public static void Log(object message) { unityLogger.Log(LogType.Log, message); }
        public static void LogWarning(object message) { unityLogger.Log(LogType.Warning, message); }
        public static void LogError(object message) { unityLogger.Log(LogType.Error, message); }
        public static void LogException(Exception exception) { unityLogger.LogException(exception); }
        /// <summary>
        /// An empty body: Unity draws this line in the editor's scene view for the given duration,
        /// but here nothing is drawn or recorded.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    }
}
