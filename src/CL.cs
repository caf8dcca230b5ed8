/*
 * Keeps a capped in-memory list of log messages and mirrors each one as a JSON line in a file
 * under Library, so the list comes back after a reload. GetSettings loads the settings lazily and
 * then reads the cached file. AddStack renders a message, appends it and trims the oldest, while
 * LogCache owns all file access. OnPlayModeChanged can clear the log when play starts, and it
 * hooks Unity's log event when edit mode is entered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using AETools;
using StackTrace = System.Diagnostics.StackTrace;

public partial class CL {

    /// <summary>
    /// content decides which sources are recorded, filtersClass drops messages whose caller class
    /// name is listed, and lengthLog caps both the in-memory list and the file.
    /// </summary>
    public class Settings : Setting<CL.Settings> {
        [HideInInspector]
        public bool onMessageDebug       = true;
        [HideInInspector]
        public bool onMessageError       = true;
        [HideInInspector]
        public bool onMessageWarning     = true;

        public bool clearOnPlay = false;
        public bool withoutDebugging = false;
        public bool addFileInfo = true;
        public bool addDate = true;
        public bool addInfo = false;
        public DebugType debugMode = DebugType.ThisConsole;
        public List<DebugSource> content = new List<DebugSource>();
        public List<string> filtersClass = new List<string>();
        public int lengthLog = 1000;

        public static void InitPath() { pathSetting += "Debug.json"; }

        /// <summary>
        /// Fills the default recorded sources before the base initialisation runs; Warning is not
        /// among them, so warnings are dropped until it is added.
        /// </summary>
        public override void Init() {
            content.Add(DebugSource.Exception);
            content.Add(DebugSource.Error);
            content.Add(DebugSource.ErrorDebug);
            content.Add(DebugSource.Debug);
            content.Add(DebugSource.Common);
            base.Init();
        }

        /// <summary>
        /// After the base reset, CL's cached reference is pointed at single, so later GetSettings
        /// calls read it.
        /// </summary>
        public override void Clear() {
            base.Clear();
            CL.settings = single;
        }
    }

    /// <summary>
    /// Both are null until Init runs, and GetSettings is the only lazy entry point, so code that
    /// touches them directly must run after a GetSettings call.
    /// </summary>
    private static Settings settings;
    private static List<Message> stack;
    public static bool onUpdateStack;
    /// <summary>
    /// settings must be assigned before LogCache.Read, because each message read back runs
    /// UpdateCache, which reads settings.
    /// </summary>
    private static void Init() {
        settings = Setting<Settings>.Get();
        stack = LogCache.Read(settings.lengthLog);
    }
    public static Settings GetSettings() {
        if (settings == null) {
            Init();
        }

        return settings;
    }

    public static List<Message> GetStack() {
        return stack;
    }
    public static void Clear() {
        stack.Clear();
        LogCache.Clear();
    }

    /// <summary>
    /// Relies on settings and stack being loaded already, which callers ensure through GetSettings
    /// in their content check. With lengthLog 1000, the 1001st message evicts the first from
    /// memory; the file is trimmed only when Read runs.
    /// </summary>
    private static void AddStack(Message item) {
        item.UpdateCache();
        stack.Add(item);
        if (stack.Count > settings.lengthLog) {
            stack.RemoveAt(0);
        }
        LogCache.Add(item);
    }

    public static void OnPlayModeChanged(PlayModeState currentState, PlayModeState changedState) {
        if (changedState == PlayModeState.Playing && GetSettings().clearOnPlay) {
            Clear();
        }
        // Removing before adding keeps one subscription however often edit mode is entered, since
        // removing an absent handler does nothing.
        if (changedState == PlayModeState.Edit) {
            Application.logMessageReceivedThreaded -= LogCustom;
            Application.logMessageReceivedThreaded += LogCustom;
        }
    }

    public class Message {
        public DebugSource source;
        public DateTime time;
        public string message;
        [NonSerialized]
        public string richText;
        public StackInfo info = new StackInfo();
        public List<StackInfo> stack = new List<StackInfo>();
        [NonSerialized]
        public UnityEngine.Object context;
        [NonSerialized]
        private int addLinesMessage = -1;

        public Message() {
            time = DateTime.Now;
        }

        public void Init() {
            UpdateCache();
        }
        public void UpdateCache() {
            var richText = string.Empty;
            if (settings.addDate) {
                richText += "[" + time.ToString("HH:mm:ss") + "] ";
            }
            if (source == DebugSource.Warning ||
                source == DebugSource.Error) {
                richText += RichText.RichString(source.ToString() + ": ", "color:#009080");
            } else if (settings.addInfo) {
                richText += RichText.RichString(info.className + ".", "color:#009080")
                            + RichText.RichString(info.methodName + "(): ", "color:#808000");
            }
            richText += message;
            if (settings.addFileInfo) {
                richText += "\n" + info.fileNameShort + ":" + info.fileLineNumber;
            }

            this.richText = RichText.RichString(richText, "color:silver");
        }
        /// <summary>
        /// -1 means the lines are not counted yet; "a\nb\nc" gives 2.
        /// </summary>
        public int GetAddLinesMessage() {
            if (addLinesMessage != -1) {
                return addLinesMessage;
            }
            return addLinesMessage = message.Split('\n').Length - 1;
        }
        public string ToRichTextMessage() {
            return RichText.RichString(message, "color:silver");
        }
        public string GetClearMessage() {
            // Removes anything between < and >, even across line breaks, so "<b>Hi</b>" becomes
            // "Hi"; each stored frame then follows on its own CRLF line.
            var clearMessage = "[" + time.ToString("HH:mm") + "] " + Regex.Replace(message, "<(.|\\n)*?>", string.Empty);
            if (stack.Count > 0) {
                foreach (var item in stack) {
                    clearMessage += "\r\n" + item.ToString();
                }
            }
            return clearMessage;
        }


        /// <summary>
        /// Unlike UpdateCache, this ignores the settings; the file line is left out when the frame
        /// had no file name.
        /// </summary>
        public string ToStringConsole() {
            var returns = RichText.RichString(info.className + ".", "color:#009080")
                          + RichText.RichString(info.methodName + "(): ", "color:#808000")
                          + message;

            if (info.fileNameShort != null) {
                returns += "\n" + info.fileNameShort + ":" + info.fileLineNumber;
            }

            return returns;
        }
        public override string ToString() {
            return info.className + "." + info.methodName + "(): " + message;
        }

        /// <summary>
        /// Depends only on the file names, so all messages from one file share a hash whatever
        /// their text or line.
        /// </summary>
        public override int GetHashCode() {
            return (info.fileName + info.fileNameShort).GetHashCode();
        }

        public class StackInfo {
            public string className;
            public string methodName, fileName, fileNameShort;
            public int fileLineNumber;

            public StackInfo() { }
            public StackInfo(StackInfo stackInfo) {
                this.className = stackInfo.className;
                this.methodName = stackInfo.methodName;
                this.fileName = stackInfo.fileName;
                this.fileNameShort = stackInfo.fileNameShort;
                this.fileLineNumber = stackInfo.fileLineNumber;
            }

            public override string ToString() {
                return className + "." + methodName + " " + fileNameShort + ":" + fileLineNumber;
            }
        }

    }

    public class LogCache {
        private static string directory = "Library" + Path.DirectorySeparatorChar + "EditorSetting";
        private static string file = directory + Path.DirectorySeparatorChar + "log.txt";


        public static void Add(Message message) {
            // Messages with source Error stay only in memory, so they are missing after the list
            // is read back.
            if (message.source == DebugSource.Error) {
                return;
            }

            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }

            var logFile = File.AppendText(file);
            logFile.WriteLine(JsonConvert.SerializeObject(message));
            logFile.Flush();
            logFile.Close();
        }

        /// <summary>
        /// Rewrites the whole file: Clear empties it, then each message is appended as one line.
        /// </summary>
        public static void Update(List<Message> messages) {
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }

            Clear();
            var logFile = File.AppendText(file);
            foreach (var item in messages) {
                logFile.WriteLine(JsonConvert.SerializeObject(item));
            }
            logFile.Flush();
            logFile.Close();
        }

        public static List<Message> Read(int maxCount) {
            List<Message> messages = new List<Message>();
            if (!File.Exists(file)) {
                return messages;
            }

            string[] lines = File.ReadAllLines(file);
            int length = lines.Length;
            if (length > maxCount) {
                File.WriteAllLines(file, lines[(length - maxCount)..]);
                for (int i = length - maxCount; i < length; i++) {
                    var msg = JsonConvert.DeserializeObject<Message>(lines[i]);
                    msg.Init();
                    messages.Add(msg);
                }
            } else {
                foreach (var item in lines) {
                    var msg = JsonConvert.DeserializeObject<Message>(item);
                    msg.Init();
                    messages.Add(msg);
                }
            }

            return messages;
        }

        public static void Clear() {
            if (File.Exists(file)) {
                File.WriteAllText(file, string.Empty);
            }
        }
    }

    /// <summary>
    /// Used by CL.Log: ThisConsole adds the message to CL's own list, DefaultConsole sends the raw
    /// message to Unity, and DefaultConsoleCustom sends ToStringConsole's text.
    /// </summary>
    public enum DebugType {
        ThisConsole         ,
        DefaultConsole      ,
        DefaultConsoleCustom,
    }
}
