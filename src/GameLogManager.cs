using UnityEngine;
using XLua;

[Hotfix]
public class GameLogManager : ManagerTemplate <GameLogManager>
{
    protected override void InitManager()
    {
        GameObject prefab = Resources.Load<GameObject>("Reporter");
        GameObject go = Object.Instantiate<GameObject>(prefab);
        Object.DontDestroyOnLoad(go);
    }

    public static void Log(object message)
    {
    }

    public static void Log(string format, params object[] args)
    {
    }

    public static void LogWarning(object message)
    {
#if UNITY_EDITOR||UNITY_PRERELEASE||UNITY_DEBUG
        UnityEngine.Debug.LogWarning(message);
#endif
    }

    public static void LogWarningFormat(string format, params object[] args)
    {
#if UNITY_EDITOR||UNITY_PRERELEASE||UNITY_DEBUG
        UnityEngine.Debug.LogWarning(string.Format(format, args));
#endif
    }

    public static void LogError(object message)
    {
#if UNITY_EDITOR||UNITY_PRERELEASE||UNITY_DEBUG
        UnityEngine.Debug.LogError(message);
#endif
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
#if  UNITY_EDITOR||UNITY_PRERELEASE||UNITY_DEBUG
        UnityEngine.Debug.LogError(string.Format(format, args));
#endif
    }

    /// <summary>
    /// 打印调用栈，方便之后找问题
    /// </summary>
    /// <param name="needFileInfo">tryCatch中使用的话要传false</param>
    public static void DebugLogStackTrace(bool needFileInfo = true)
    {
#if UNITY_EDITOR||UNITY_PRERELEASE||UNITY_DEBUG
        Debug.LogWarning("[DebugLogStackTrace]:\n" + GameUtil.DebugLogStackTraceString(needFileInfo));
#endif
    }
}
