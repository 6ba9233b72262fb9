using UnityEngine;

/// <summary>
/// Background download of the sub assets a small client leaves out of its install. GameUpdater
/// starts it once the launcher has finished, and only for a small client (clientConfig.json
/// small_client); the shipped client is complete, so there is nothing listed to fetch yet.
/// </summary>
public class DownLoadManager : MonoBehaviourSingleton<DownLoadManager>
{
    public static void DownLoadSubAssets()
    {
        Debug.Log("DownLoadSubAssets: no sub assets listed");
    }
}
