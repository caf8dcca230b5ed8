/*
 * Exercises CL's logging through its public calls and reads the results back from CL.GetStack(),
 * the settings and the log file that ConsoleTest names. Each test starts from the cleared state
 * that the base constructor makes, so Assert.Single counts only the messages the test itself
 * logged. The tests cover caller attribution, the source each kind of call gets, filters,
 * formatting, forwarding to Unity's log through Application.logMessageReceivedThreaded, reading
 * Unity's stack trace text, and the startup hook that captures Unity's log and clears on Play.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEditor;
using UnityEngine;
using Xunit;
using LogType = UnityEngine.LogType;

public class LogTests : ConsoleTest {
    [Fact]
    public void LogIsAttributedToItsCallerAndSaved() {
        CL.Log("hello");
        // The frame is taken on the line right after CL.Log, so the expected line number is this
        // frame's line minus one; putting anything between the two lines breaks the check.
        var here = new StackFrame(true);
        var message = Assert.Single(CL.GetStack());
        Assert.Equal(DebugSource.Debug, message.source);
        // fileName must equal the full path that the frame reports, while fileNameShort holds only
        // the file name.
        Assert.Equal(("LogTests", "LogIsAttributedToItsCallerAndSaved", here.GetFileName(), "LogTests.cs", here.GetFileLineNumber() - 1),
                     (message.info.className, message.info.methodName, message.info.fileName, message.info.fileNameShort, message.info.fileLineNumber));
        Assert.NotEmpty(message.stack);
        // The saved log holds the message as JSON with the text under a "message" key.
        Assert.Contains("\"message\":\"hello\"", File.ReadAllText(LogFile));
    }

    void LogFromHelper() {
        // The 1 is a frame offset: the test below expects the message attributed one frame above
        // this helper, to the test method that called it.
        CL.Log(DebugSource.Debug, 1, "from helper");
    }

    [Fact]
    public void FrameFormAttributesToTheCallersCaller() {
        LogFromHelper();
        Assert.Equal(nameof(FrameFormAttributesToTheCallersCaller), Assert.Single(CL.GetStack()).info.methodName);
    }

    [Fact]
    public void ErrorsAndWarningsTakeTheirSources() {
        CL.LogError("error");
        CL.LogWarning("left out by default");
        // With default settings the Warning source is not in content, so only the error is kept,
        // and an error from CL's own call takes ErrorDebug.
        Assert.Equal(DebugSource.ErrorDebug, Assert.Single(CL.GetStack()).source);
        // Adding Warning to content lets the next warning through, as the second entry in the
        // stack.
        CL.GetSettings().content.Add(DebugSource.Warning);
        CL.LogWarning("warning");
        Assert.Equal(DebugSource.Warning, CL.GetStack()[1].source);
    }

    [Fact]
    public void FiltersLeaveMessagesOut() {
        // A class filter naming this test class drops the first message, and withoutDebugging
        // drops the second even after the filter is cleared.
        CL.GetSettings().filtersClass.Add(nameof(LogTests));
        CL.Log("filtered");
        CL.GetSettings().filtersClass.Clear();
        CL.GetSettings().withoutDebugging = true;
        CL.Log("switched off");
        Assert.Empty(CL.GetStack());
    }

    [Fact]
    public void MessagesAreFormatted() {
        CL.LogFormat("{0} + {1}", 1, 2);
        // A null message is stored as the text "null".
        CL.Log(null);
        Assert.Equal(new[] { "1 + 2", "null" }, CL.GetStack().ConvertAll(item => item.message));
    }

    [Fact]
    public void DefaultConsolesSendToUnity() {
        var received = new System.Collections.Generic.List<string>();
        Application.LogCallback listener = (condition, stackTrace, type) => received.Add(type + " " + condition);
        Application.logMessageReceivedThreaded += listener;
        // DefaultConsole hands Unity the plain text, so the listener sees "Error plain";
        // DefaultConsoleCustom hands it rich text that starts with the coloured class name.
        CL.GetSettings().debugMode = CL.DebugType.DefaultConsole;
        CL.LogError("plain");
        CL.GetSettings().debugMode = CL.DebugType.DefaultConsoleCustom;
        CL.Log("custom");
        Application.logMessageReceivedThreaded -= listener;

        Assert.Equal("Error plain", received[0]);
        Assert.StartsWith("Log <color=#009080>LogTests.</color>", received[1]);
        Assert.DoesNotContain(CL.GetStack(), item => item.source == DebugSource.ErrorDebug || item.source == DebugSource.Debug);
    }

    [Fact]
    public void LogCustomReadsUnityStackTrace() {
        // A Warning from Unity's log is left out by the default content, as CL.LogWarning is.
        CL.LogCustom("left out by default", "", LogType.Warning);
        // The first trace line is the Debug call itself, the second names the caller with file and
        // line, and the third has no file part.
        CL.LogCustom("from unity", "UnityEngine.Debug:Log (object)\nGame.Player:Jump (int,string) (at Assets/Scripts/Player.cs:42)\nGame.Input:Update ()\n", LogType.Log);
        var message = Assert.Single(CL.GetStack());
        Assert.Equal(DebugSource.Common, message.source);
        Assert.Equal("Game.Player.Jump Player.cs:42", message.info.ToString());
        Assert.Equal("Assets/Scripts/Player.cs", message.info.fileName);
        Assert.Equal("Game.Input.Update :0", message.stack[2].ToString());
    }

    [Fact]
    public void StartCapturesUnityLogAndClearsOnPlay() {
        // Running the static constructor makes CLStart subscribe to playModeStateChanged as on
        // editor load; the runtime runs it at most once per process, so a second run changes
        // nothing.
        RuntimeHelpers.RunClassConstructor(typeof(CLStart).TypeHandle);
        UnityEngine.Debug.Log("from unity");
        Assert.Equal("from unity", Assert.Single(CL.GetStack()).message);
        CL.GetSettings().clearOnPlay = true;
        // With clearOnPlay set, entering Play mode empties the history.
        EditorApplication.EnterPlaymode();
        Assert.Empty(CL.GetStack());
    }
}
