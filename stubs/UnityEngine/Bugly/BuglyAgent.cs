// Stand-in for the Bugly crash-reporting SDK (BuglyAgent, LogSeverity): it reports nothing and
// only writes each call to the log.
using UnityEngine;

public enum LogSeverity
{
    Log = 0,
    LogDebug = 1,
    LogInfo = 2,
    LogWarning = 3,
    LogAssert = 4,
    LogError = 5,
    LogException = 6,
}

public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    static void Note(string what) { Debug.Log("[Bugly] " + what); }

    public static void ConfigDebugMode(bool enable) { Note("debug mode " + enable); }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Note(string.Format("config channel={0} version={1} user={2} delay={3}", channel, version, user, delay));
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level) { Note("auto report level " + level); }

    public static void ConfigAutoQuitApplication(bool autoQuit) { Note("auto quit " + autoQuit); }

    public static void RegisterLogCallback(LogCallbackDelegate handler) { Note("log callback " + (handler != null ? "set" : "cleared")); }

    public static void InitWithAppId(string appId) { Note("init " + appId); }

    public static void EnableExceptionHandler() { Note("exception handler enabled"); }
}
