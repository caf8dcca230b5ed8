/*
 * Edit and Playing are passed to CL.OnPlayModeChanged as the old and new state.
 */
namespace AETools {
    public enum PlayModeState {
        Edit,
        Playing,
    }
}
