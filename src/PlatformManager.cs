using UnityEngine;

/// <summary>
/// The publishing platform's SDK (account login, server choice). This build runs on the default
/// platform: the account is typed into the LoginPanel, so defaultAccount is true and the SDK
/// calls only log.
/// </summary>
public class PlatformManager : MonoBehaviourSingleton<PlatformManager>
{
    public static bool defaultAccount = true;
    public static string platformId = "default";

    public static void StartLauncher()
    {
        Debug.Log("PlatformManager.StartLauncher: " + platformId);
    }

    public static void Login()
    {
        Debug.Log("PlatformManager.Login: " + platformId);
    }

    public static void Logout()
    {
        Debug.Log("PlatformManager.Logout: " + platformId);
    }

    public static void SelectServer()
    {
        Debug.Log("PlatformManager.SelectServer: " + platformId);
    }
}
