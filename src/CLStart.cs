using AETools;
using UnityEditor;

/// <summary>
/// Started by the editor when it loads the scripts: captures Unity's log from then on and hands
/// play-mode changes on to the console.
/// </summary>
[InitializeOnLoad]
public static class CLStart {
    static CLStart() {
        CL.OnPlayModeChanged(PlayModeState.Edit, PlayModeState.Edit);
        EditorApplication.playModeStateChanged += change => {
            if (change == PlayModeStateChange.EnteredPlayMode) {
                CL.OnPlayModeChanged(PlayModeState.Edit, PlayModeState.Playing);
            } else if (change == PlayModeStateChange.EnteredEditMode) {
                CL.OnPlayModeChanged(PlayModeState.Playing, PlayModeState.Edit);
            }
        };
    }
}
