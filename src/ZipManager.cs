using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Unpacks the downloaded patch zips, in the order they were queued, from the cache folder into
/// the patch folder, one a frame; deleteZip removes each zip once it is unpacked.
/// </summary>
public class ZipManager : MonoBehaviourSingleton<ZipManager>
{
    private static List<RequestFileInfo> m_files = new List<RequestFileInfo>();

    public static bool isError { get; private set; }
    public static bool isDone { get; private set; }
    public static string message { get; private set; }
    public static long loadedSize { get; private set; }
    public static long totalSize { get; private set; }

    public static void Clear()
    {
        m_files.Clear();
        isError = false;
        isDone = false;
        message = string.Empty;
        loadedSize = 0;
        totalSize = 0;
    }

    public static void Enqueue(RequestFileInfo fileInfo)
    {
        m_files.Add(fileInfo);
        totalSize += fileInfo.size;
    }

    public static void StartUnZips(string srcDir, string dstDir, bool deleteZip)
    {
        Instance.StartCoroutine(Instance.UnZips(srcDir, dstDir, deleteZip));
    }

    /// <summary>
    /// One zip a frame, so the name being unpacked is shown before it is done.
    /// </summary>
    private IEnumerator UnZips(string srcDir, string dstDir, bool deleteZip)
    {
        foreach (RequestFileInfo file in m_files.ToArray())
        {
            message = file.name;
            yield return null;
            try
            {
                string zip = Path.Combine(srcDir, file.name);
                ZipFile.ExtractToDirectory(zip, dstDir, true);
                if (deleteZip)
                {
                    File.Delete(zip);
                }
                loadedSize += file.size;
            }
            catch (System.Exception e)
            {
                isError = true;
                message = e.Message;
                yield break;
            }
        }
        isDone = true;
    }
}
