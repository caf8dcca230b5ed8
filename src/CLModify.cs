using System;
using System.Diagnostics;
using UnityEngine;
using StackTrace = System.Diagnostics.StackTrace;
using System.Collections.Generic;

public partial class CL {

    /// <summary>
    /// Frame names that are left out when the call location is taken from the stack trace.
    /// </summary>
    private static List<string>  stackIgnore = new List<string>() { "Invoke", "InternalInvoke" };
    public  static List<Message> oldErrors   = new List<Message>();

    /// <summary>
    /// Subscribed to Application.logMessageReceivedThreaded, so it can be called from threads other
    /// than the main one.
    /// </summary>
    public static void LogCustom(string condition, string stackTrace, LogType type) {
    }

    #region LogCustom
    public static void Log() {
    }


    public static void Log(DebugSource source) {
    }
    public static void Log(object message) {
    }

    public static void Log(DebugSource source, object message) {
    }
    public static void Log(DebugSource source, object message, UnityEngine.Object context) {
    }
    public static void LogFormat(string message, params object[] parameters) {
    }


    public static void LogFormat(DebugSource source, string message, params object[] parameters) {
    }

    public static void LogError(object message) {
    }

    public static void LogError(DebugSource source, object message) {
    }

    public static void LogError(DebugSource source, object message, UnityEngine.Object context) {
    }

    public static void LogErrorFormat(string message, params object[] parameters) {
    }
    public static void LogWarning(object message) {
    }

    public static void LogWarning(DebugSource source, object message) {
    }
    public static void LogWarning(DebugSource source, object message, UnityEngine.Object context) {
    }
    #endregion

    #region LogCustomFrame
    /// <summary>
    /// The frame argument sets how many stack frames to skip when finding the caller that a message
    /// is attributed to.
    /// </summary>
    public static void Log(DebugSource source, int frame, object message) {
    }
    public static void Log(DebugSource source, int frame, object message, UnityEngine.Object context) {
    }

    public static void LogFormat(DebugSource source, int frame, string message, params object[] parameters) {
    }

    public static void LogError(int frame, object message) {
    }

    public static void LogError(int frame, object message, UnityEngine.Object context) {
    }

    public static void LogWarning(int frame, object message) {
    }

    public static void LogWarning(int frame, object message, UnityEngine.Object context) {
    }
    #endregion
    /// <summary>
    /// Returns null to mean that no message is built for this call.
    /// </summary>
    static Message CheckContent(DebugSource source, int frame, object message) {
        return null;
    }
}
