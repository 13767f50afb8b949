// Stand-in for the Unity engine: Debug (log lines go to standard error and to Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public LogType filterLogType { get; set; } = LogType.Log;
        }

        static readonly Logger s_Logger = new Logger();

        /// <summary>logEnabled = false silences the console output (logMessageReceived still fires).</summary>
        public static ILogger unityLogger { get { return s_Logger; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        /// <summary>
        /// The context object is dropped in this stub; in Unity it goes with the message so the
        /// editor console can point at that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (s_Logger.logEnabled && Allowed(type))
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
                Console.Error.WriteLine(prefix + text + (stackTrace != null ? Environment.NewLine + stackTrace : ""));
            }
            Application.RaiseLog(text, stackTrace ?? "", type);
        }

        static bool Allowed(LogType type)
        {
            LogType f = s_Logger.filterLogType;
            if (f == LogType.Log) return true;
            if (f == LogType.Warning) return type != LogType.Log;
            return type == LogType.Error || type == LogType.Assert || type == LogType.Exception;
        }
    }
}
