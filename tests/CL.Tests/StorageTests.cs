/*
 * Checks what CL keeps on disk: the settings JSON at Library/EditorSetting/Debug.json and the
 * message log that LogCache writes and reads back. Setting<CL.Settings>.single is set to null
 * wherever Get must read the file again instead of returning the object it already holds.
 */
using System.Collections.Generic;
using System.IO;
using AETools;
using Xunit;

public class StorageTests : ConsoleTest {
    [Fact]
    public void SettingsAreSavedReadBackAndReset() {
        var path = Path.Combine("Library", "EditorSetting", "Debug.json");
        // With no file and no cached object, Get builds the defaults and writes them, so the five
        // sources and lengthLog 1000 checked below are the defaults.
        File.Delete(path);
        Setting<CL.Settings>.single = null;
        Assert.Equal(new[] { DebugSource.Exception, DebugSource.Error, DebugSource.ErrorDebug, DebugSource.Debug, DebugSource.Common },
                     Setting<CL.Settings>.Get().content);
        Assert.Contains("\"lengthLog\": 1000", File.ReadAllText(path));

        // Editing the saved JSON and dropping the cached object shows that Get reads its values
        // back from the file.
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"clearOnPlay\": false", "\"clearOnPlay\": true"));
        Setting<CL.Settings>.single = null;
        Assert.True(Setting<CL.Settings>.Get().clearOnPlay);
        Assert.Equal(5, Setting<CL.Settings>.Get().content.Count);

        // Clear replaces single with fresh defaults and rewrites the file, and CL.GetSettings then
        // returns that same new object.
        Setting<CL.Settings>.single.Clear();
        Assert.False(CL.GetSettings().clearOnPlay);
        Assert.Same(Setting<CL.Settings>.single, CL.GetSettings());
        Assert.Contains("\"clearOnPlay\": false", File.ReadAllText(path));
    }

    [Fact]
    public void ReadKeepsTheNewestLinesAndRewritesTheFile() {
        for (var i = 0; i < 5; i++) {
            CL.LogCache.Add(new CL.Message() { message = "m" + i });
        }
        // Read(3) keeps the newest three of five messages in order, fills their richText and cuts
        // the file down to three lines.
        var messages = CL.LogCache.Read(3);
        Assert.Equal(new[] { "m2", "m3", "m4" }, messages.ConvertAll(item => item.message));
        Assert.NotNull(messages[0].richText);
        Assert.Equal(3, File.ReadAllLines(LogFile).Length);
    }

    [Fact]
    public void ErrorMessagesStayOutOfTheFile() {
        CL.LogCache.Add(new CL.Message() { source = DebugSource.Error, message = "e" });
        // A message with source Error is not written to the log file.
        Assert.Empty(CL.LogCache.Read(10));
    }

    [Fact]
    public void UpdateWritesExactlyTheList() {
        CL.LogCache.Add(new CL.Message() { message = "old" });
        // Update replaces the file's contents with the given list, so the earlier message is gone.
        CL.LogCache.Update(new List<CL.Message>() { new CL.Message() { message = "a" }, new CL.Message() { message = "b" } });
        Assert.Equal(new[] { "a", "b" }, CL.LogCache.Read(10).ConvertAll(item => item.message));
    }
}
