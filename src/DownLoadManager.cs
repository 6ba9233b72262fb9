using System.Collections;
using UnityEngine;

/// <summary>
/// Background download of the sub assets a small client leaves out of its install. GameUpdater
/// starts it once the launcher has finished, and only for a small client (clientConfig.json
/// small_client). The list is {sub_assets_url}/SubAssets.xml, in the form of Patches.xml; when its
/// packversion is newer than the saved sub_assets_version, its zips are downloaded to the patch
/// cache and unpacked into the patch folder, and the version is saved.
/// </summary>
public class DownLoadManager : MonoBehaviourSingleton<DownLoadManager>
{
    public static void DownLoadSubAssets()
    {
        Instance.StartCoroutine(Instance.DownLoad());
    }

    private IEnumerator DownLoad()
    {
        string url = GameInfoManager.GetAttibute("sub_assets_url");
        WWW www = new WWW(url + "/SubAssets.xml");
        yield return www;
        if (www.error != null)
        {
            Debug.LogErrorFormat("download sub assets list failed\nfile:{0}/SubAssets.xml\nerror:{1}", url, www.error);
            yield break;
        }

        RequestInfo info = UpdaterUtils.ParseRequestInfo(www.text);
        Debug.LogFormat("sub assets version local:{0} remote:{1}", GameInfoManager.SubAssetsVersion, info.packversion);
        if (info.packversion <= GameInfoManager.SubAssetsVersion)
        {
            yield break;
        }

        string cache = GameInfoManager.GetAttibute("patch_cache");
        HttpRequestManager.Clear();
        ZipManager.Clear();
        foreach (RequestFileInfo file in info.filelist)
        {
            ZipManager.Enqueue(file);
            HttpRequestManager.EnqueueRequest(file, url, cache);
        }
        HttpRequestManager.StartRequest();
        while (!HttpRequestManager.isDone && !HttpRequestManager.isError)
        {
            yield return null;
        }
        if (HttpRequestManager.isError)
        {
            Debug.LogError(HttpRequestManager.errorMessage);
            yield break;
        }

        ZipManager.StartUnZips(cache, GameInfoManager.GetAttibute("patch_local"), true);
        while (!ZipManager.isDone && !ZipManager.isError)
        {
            yield return null;
        }
        if (ZipManager.isError)
        {
            Debug.LogError(ZipManager.message);
            yield break;
        }

        GameInfoManager.SubAssetsVersion = info.packversion;
        GameInfoManager.SaveClientConfig();
        Debug.LogFormat("sub assets {0} unpacked", info.packversion);
    }
}
