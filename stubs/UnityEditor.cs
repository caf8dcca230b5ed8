// Stand-in for the Unity editor: only what CL's start calls. EnterPlaymode and ExitPlaymode report
// the play-mode change as the editor's Play button does.
using System;

namespace UnityEditor {

    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeOnLoadAttribute : Attribute {
    }

    public enum PlayModeStateChange {
        EnteredEditMode,
        EnteredPlayMode,
    }

    public static class EditorApplication {
        public static event Action<PlayModeStateChange> playModeStateChanged;

        public static void EnterPlaymode() {
            playModeStateChanged?.Invoke(PlayModeStateChange.EnteredPlayMode);
        }

        public static void ExitPlaymode() {
            playModeStateChanged?.Invoke(PlayModeStateChange.EnteredEditMode);
        }
    }
}
