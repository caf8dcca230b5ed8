/// <summary>
/// Where a console message comes from: Debug, ErrorDebug and Warning from CL's own calls; Error,
/// Exception, Common and Warning from Unity's own log.
/// </summary>
public enum DebugSource {
    Exception,
    Error,
    ErrorDebug,
    Debug,
    Common,
    Warning,
}
