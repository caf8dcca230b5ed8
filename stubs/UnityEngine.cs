// Stand-in for the Unity engine: only the members that CL calls, so that its code builds and runs
// outside the editor. Debug writes to standard output and hands the message to
// Application.logMessageReceivedThreaded, as Unity does with its own log.
using System;
using System.Diagnostics;

namespace UnityEngine {

    public class HideInInspector : Attribute {
    }

    public class Object {
    }

    public enum LogType {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;

        internal static void Send(object message, LogType type) {
            Console.WriteLine(message);
            // Unity's stack trace text: one line a frame, starting at the Debug call.
            var stackTrace = string.Empty;
            foreach (var frame in new StackTrace(1, true).GetFrames()) {
                var method = frame.GetMethod();
                stackTrace += method.DeclaringType + ":" + method.Name + " ()"
                              + (frame.GetFileName() == null ? "" : " (at " + frame.GetFileName() + ":" + frame.GetFileLineNumber() + ")")
                              + "\n";
            }
            logMessageReceivedThreaded?.Invoke(message == null ? "Null" : message.ToString(), stackTrace, type);
        }
    }

    public static class Debug {
        public static void Log(object message, Object context = null) {
            Application.Send(message, LogType.Log);
        }

        public static void LogWarning(object message, Object context = null) {
            Application.Send(message, LogType.Warning);
        }

        public static void LogError(object message, Object context = null) {
            Application.Send(message, LogType.Error);
        }
    }
}
