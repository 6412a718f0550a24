namespace TXCare_Script
{
    /// <summary>
    /// Whether this assembly is a debug build (DebuggerLaunch attaches a debugger only then).
    /// </summary>
    public static class DebugHelper
    {
#if DEBUG
        public static readonly bool IsDebug = true;
#else
        public static readonly bool IsDebug = false;
#endif
    }
}
