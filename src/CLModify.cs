/*
 * Gives the two ways messages enter CL's log. LogCustom takes Unity's own log events and parses
 * their stack trace text. The Log, LogError, LogWarning and LogFormat overloads all funnel into
 * Log with a frame offset. There CheckContent filters by settings and finds the caller, and Log
 * then stores the message or forwards it to Unity's console, depending on debugMode.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using StackTrace = System.Diagnostics.StackTrace;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public partial class CL {

    /// <summary>
    /// Method names passed over, like CL's own frames, when CheckContent looks for the caller.
    /// </summary>
    private static List<string>  stackIgnore = new List<string>() { "Invoke", "InternalInvoke" };
    public  static List<Message> oldErrors   = new List<Message>();

    /// <summary>
    /// Hooked by OnPlayModeChanged to Unity's threaded log event, so in the DefaultConsole modes it
    /// also receives the text that Log forwards to Unity's console.
    /// </summary>
    public static void LogCustom(string condition, string stackTrace, LogType type) {
        // Log becomes Common, Warning and Exception keep their kind, and any other type, such as
        // Assert, becomes Error.
        var source = type == LogType.Log       ? DebugSource.Common
                   : type == LogType.Warning   ? DebugSource.Warning
                   : type == LogType.Exception ? DebugSource.Exception
                   :                             DebugSource.Error;
        if (GetSettings().withoutDebugging || !settings.content.Contains(source)) {
            return;
        }
        var item = new Message() { source = source, message = condition };
        // One line a frame: "Class:Method (args) (at path/File.cs:12)", the part in brackets may be missing.
        foreach (Match line in Regex.Matches(stackTrace, @"^(\S+?):(\S+) \(.*?\)(?: \(at (.+):(\d+)\))?", RegexOptions.Multiline)) {
            item.stack.Add(GetStackInfo(line.Groups[1].Value, line.Groups[2].Value, line.Groups[3].Value,
                                        line.Groups[4].Success ? int.Parse(line.Groups[4].Value) : 0));
        }
        // The first frame outside UnityEngine.Debug counts as the caller; if none qualifies, the
        // empty default info stays.
        item.info = item.stack.Find(info => info.className != "UnityEngine.Debug") ?? item.info;
        AddStack(item);
    }

    #region LogCustom
    public static void Log() {
        Log(DebugSource.Debug, 0, string.Empty, null);
    }


    public static void Log(DebugSource source) {
        Log(source, 0, string.Empty, null);
    }
    public static void Log(object message) {
        Log(DebugSource.Debug, 0, message, null);
    }

    public static void Log(DebugSource source, object message) {
        Log(source, 0, message, null);
    }
    public static void Log(DebugSource source, object message, UnityEngine.Object context) {
        Log(source, 0, message, context);
    }
    public static void LogFormat(string message, params object[] parameters) {
        LogFormat(DebugSource.Debug, 0, message, parameters);
    }


    public static void LogFormat(DebugSource source, string message, params object[] parameters) {
        LogFormat(source, 0, message, parameters);
    }

    /// <summary>
    /// Without a source, LogError records ErrorDebug; the overloads that take a source pass it
    /// through unchanged.
    /// </summary>
    public static void LogError(object message) {
        LogError(0, message, null);
    }

    public static void LogError(DebugSource source, object message) {
        Log(source, 0, message, null);
    }

    public static void LogError(DebugSource source, object message, UnityEngine.Object context) {
        Log(source, 0, message, context);
    }

    public static void LogErrorFormat(string message, params object[] parameters) {
        LogError(0, string.Format(message, parameters), null);
    }
    public static void LogWarning(object message) {
        LogWarning(0, message, null);
    }

    public static void LogWarning(DebugSource source, object message) {
        Log(source, 0, message, null);
    }
    public static void LogWarning(DebugSource source, object message, UnityEngine.Object context) {
        Log(source, 0, message, context);
    }
    #endregion

    #region LogCustomFrame
    public static void Log(DebugSource source, int frame, object message) {
        Log(source, frame, message, null);
    }
    public static void Log(DebugSource source, int frame, object message, UnityEngine.Object context) {
        var item = CheckContent(source, frame, message);
        if (item == null) {
            return;
        }
        item.context = context;
        // Only ThisConsole stores the message in CL's list; in the other modes it goes to Unity's
        // console as the plain message or with class, method and file.
        if (settings.debugMode == DebugType.ThisConsole) {
            AddStack(item);
            return;
        }
        var text = settings.debugMode == DebugType.DefaultConsole ? item.message : item.ToStringConsole();
        // Every source other than Warning, Debug and Common, ErrorDebug and Exception included, is
        // shown as an error.
        if (source == DebugSource.Warning) {
            UnityEngine.Debug.LogWarning(text, context);
        } else if (source == DebugSource.Debug || source == DebugSource.Common) {
            UnityEngine.Debug.Log(text, context);
        } else {
            UnityEngine.Debug.LogError(text, context);
        }
    }

    /// <summary>
    /// string.Format runs before any filtering, so a malformed format throws even when the source
    /// is disabled.
    /// </summary>
    public static void LogFormat(DebugSource source, int frame, string message, params object[] parameters) {
        Log(source, frame, string.Format(message, parameters), null);
    }

    public static void LogError(int frame, object message) {
        LogError(frame, message, null);
    }

    public static void LogError(int frame, object message, UnityEngine.Object context) {
        Log(DebugSource.ErrorDebug, frame, message, context);
    }

    public static void LogWarning(int frame, object message) {
        LogWarning(frame, message, null);
    }

    public static void LogWarning(int frame, object message, UnityEngine.Object context) {
        Log(DebugSource.Warning, frame, message, context);
    }
    #endregion
    static Message CheckContent(DebugSource source, int frame, object message) {
        if (GetSettings().withoutDebugging || !settings.content.Contains(source)) {
            return null;
        }
        var item = new Message() { source = source, message = message == null ? "null" : message.ToString() };
        var frames = new StackTrace(true).GetFrames();
        var index = 0;
        // Passes over CL's own frames and stackIgnore names, then skips frame more qualifying
        // frames: 0 picks the code that called CL, 1 its caller. The loop has no bound, so frame
        // must stay below the number of qualifying frames.
        for (var skip = frame; ; index++) {
            var method = frames[index].GetMethod();
            if (method.DeclaringType == typeof(CL) || stackIgnore.Contains(method.Name)) {
                continue;
            }
            if (skip-- == 0) {
                break;
            }
        }
        item.info = GetStackInfo(frames[index]);
        // className is the type name without namespace, so filter entries must use that form.
        if (settings.filtersClass.Contains(item.info.className)) {
            return null;
        }
        // The stored stack starts at the caller's caller.
        for (var i = index + 1; i < frames.Length; i++) {
            item.stack.Add(GetStackInfo(frames[i]));
        }
        return item;
    }

    static Message.StackInfo GetStackInfo(StackFrame frame) {
        var method = frame.GetMethod();
        return GetStackInfo(method.DeclaringType.Name, method.Name, frame.GetFileName(), frame.GetFileLineNumber());
    }

    static Message.StackInfo GetStackInfo(string className, string methodName, string fileName, int fileLineNumber) {
        return new Message.StackInfo() {
            className      = className,
            methodName     = methodName,
            fileName       = fileName,
            fileNameShort  = Path.GetFileName(fileName),
            fileLineNumber = fileLineNumber,
        };
    }
}
