using System.IO;
using Xunit;

// CL keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each test in a temporary working folder, with no files under Library/ and default settings.
/// </summary>
public abstract class ConsoleTest {
    protected static readonly string LogFile = Path.Combine("Library", "EditorSetting", "log.txt");

    static ConsoleTest() {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
    }

    protected ConsoleTest() {
        if (Directory.Exists("Library")) {
            Directory.Delete("Library", true);
        }
        CL.GetSettings().Clear();
        CL.Clear();
    }
}
