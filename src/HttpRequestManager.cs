/*
 * EnqueueRequest queues the files and StartRequest downloads the queue in one coroutine. totalSize
 * and loadedSize are counted when a file is queued, so files already present add to both at once
 * and progress starts above zero. The queue and the counters are static and shared, so Clear must
 * come before a new batch.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the updater's patch files, one after another, from url/name into localDir/name.
/// A file already in localDir with the listed size counts as loaded and is not fetched again.
/// GameUpdater polls the sizes and isDone/isError each frame.
/// </summary>
public class HttpRequestManager : MonoBehaviourSingleton<HttpRequestManager>
{
    private class Request
    {
        public RequestFileInfo file;
        public string url;
        public string localDir;
    }

    /// <summary>
    /// Pending downloads, front first. A request leaves the list only after its file is written, so
    /// after an error the failed one is still at index 0.
    /// </summary>
    private static List<Request> m_requests = new List<Request>();

    public static long totalSize { get; private set; }
    public static long loadedSize { get; private set; }
    public static bool isError { get; private set; }
    public static bool isDone { get; private set; }
    public static string errorMessage { get; private set; }

    public static void Clear()
    {
        m_requests.Clear();
        totalSize = 0;
        loadedSize = 0;
        isError = false;
        isDone = false;
        errorMessage = string.Empty;
    }

    public static void EnqueueRequest(RequestFileInfo fileInfo, string url, string localDir)
    {
        // This is added even for skipped files. Example: two 100-byte files with one already
        // present give total 200 and loaded 100 before any download starts.
        totalSize += fileInfo.size;
        if (IsLoaded(fileInfo, localDir))
        {
            loadedSize += fileInfo.size;
            return;
        }
        Request request = new Request();
        request.file = fileInfo;
        request.url = url;
        request.localDir = localDir;
        m_requests.Add(request);
    }

    public static void StartRequest()
    {
        Instance.StartCoroutine(Instance.DownLoad());
    }

    private static bool IsLoaded(RequestFileInfo fileInfo, string localDir)
    {
        FileInfo local = new FileInfo(Path.Combine(localDir, fileInfo.name));
        return local.Exists && local.Length == fileInfo.size;
    }

    private IEnumerator DownLoad()
    {
        while (m_requests.Count > 0)
        {
            Request request = m_requests[0];
            WWW www = new WWW(string.Format("{0}/{1}", request.url, request.file.name));
            // Waits until the WWW request completes, so the error and bytes below are final.
            yield return www;
            if (www.error != null)
            {
                isError = true;
                errorMessage = string.Format("download {0} failed: {1}", request.file.name, www.error);
                // The first failure stops the whole queue and isDone stays false, so a poller sees
                // only isError.
                yield break;
            }
            Directory.CreateDirectory(request.localDir);
            File.WriteAllBytes(Path.Combine(request.localDir, request.file.name), www.bytes);
            loadedSize += request.file.size;
            m_requests.RemoveAt(0);
        }
        // This is reached only when the queue empties without an error, and immediately if every
        // file was already local.
        isDone = true;
    }
}
