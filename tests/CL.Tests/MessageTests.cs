/*
 * Checks how one CL.Message becomes text: the rich text set by UpdateCache and the plain text from
 * GetClearMessage. Sample builds a Debug message with a fixed time and call info, so the expected
 * strings can be written out.
 */
using System;
using Xunit;

public class MessageTests : ConsoleTest {
    static CL.Message Sample(string text) {
        return new CL.Message() {
            source = DebugSource.Debug,
            message = text,
            time = new DateTime(2026, 1, 2, 3, 4, 5),
            info = new CL.Message.StackInfo() { className = "Player", methodName = "Jump", fileNameShort = "Player.cs", fileLineNumber = 7 },
        };
    }

    [Fact]
    public void RichTextFollowsTheSettings() {
        var message = Sample("hi");
        // richText is checked after UpdateCache each time the settings or the source change.
        message.UpdateCache();
        Assert.Equal("<color=silver>[03:04:05] hi\nPlayer.cs:7</color>", message.richText);

        var settings = CL.GetSettings();
        settings.addDate = false;
        settings.addFileInfo = false;
        settings.addInfo = true;
        message.UpdateCache();
        Assert.Equal("<color=silver><color=#009080>Player.</color><color=#808000>Jump(): </color>hi</color>", message.richText);

        message.source = DebugSource.Warning;
        message.UpdateCache();
        // A Warning message shows the label "Warning: " where a Debug message shows class and
        // method.
        Assert.Equal("<color=silver><color=#009080>Warning: </color>hi</color>", message.richText);
    }

    [Fact]
    public void ClearMessageStripsTagsAndCountsLines() {
        var message = Sample("<b>a</b>\n<color=\nred>b\n</color>c");
        message.stack.Add(message.info);
        // Tags are removed even when split by a line break, the time shows hours and minutes only,
        // and each stack entry follows after \r\n.
        Assert.Equal("[03:04] a\nb\nc\r\nPlayer.Jump Player.cs:7", message.GetClearMessage());
        // The cleared text a, b, c spans three lines, matching the 3 that GetAddLinesMessage
        // returns.
        Assert.Equal(3, message.GetAddLinesMessage());
    }
}
