/*
 * Keeps a local copy of activity XML files in step with a remote server. `CheckUpdate` reads the
 * local activity menu and then starts a coroutine that downloads the remote menu. The two menus
 * are compared by activity id and version, and the activities that are missing or differ go into a
 * pending list. `StartUpdateActivity` then downloads each pending file into the per-account
 * activity folder. Progress and results are reported through the three events, so callers
 * subscribe first, call `Init`, and then `CheckUpdate` before `StartUpdateActivity`;
 * `SavePloyMenuFile` writes the downloaded menu last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using UnityEngine;
using LitJson;
using XLua;

public class NewActivityVersionManage : MonoBehaviour
{
    private static NewActivityVersionManage m_instance;

    /// <summary>
    /// The first access creates a "ActivityUpdate" GameObject that survives scene loads and
    /// attaches the component to it, so later calls return that same component.
    /// </summary>
    public static NewActivityVersionManage Instance
    {
        get
        {
            if (m_instance == null)
            {
                var host = new GameObject("ActivityUpdate");
                DontDestroyOnLoad(host);
                m_instance = host.AddComponent<NewActivityVersionManage>();
            }
            return m_instance;
        }
    }

    public event ActivityCheckUpdateDelegate CheckUpdateEvent;

    public event ActivityUpdateErrorDelegate UpdateErrorEvent;

    public event ActivityUpdateStateDelegate UpdateStateEvent;

    /// <summary>
    /// Both dictionaries are keyed by the activity id read from attribute "b" and hold the version
    /// read from "u"; the remote one is filled by the menu download.
    /// </summary>
    private Dictionary<string, NewActivityVersionData> m_local_activity_list = new Dictionary<string, NewActivityVersionData>();

    private Dictionary<string, NewActivityVersionData> m_remote_activity_list = new Dictionary<string, NewActivityVersionData>();

    /// <summary>
    /// Filled by QueryNeedUpdateXML and consumed in order by UpdateActivityFile.
    /// </summary>
    private List<NewActivityVersionData> m_need_update_activity_list = new List<NewActivityVersionData>();

    private int m_UpdateResNumber;
    private int m_UpdateTotalNumber;

    public bool IsUpdate { get; set; } // 判断是否在更新状态
    public string ActivityVersion { get; set; } // 版本号

    private string m_remote_url = string.Empty; // 远程下载地址

    private string m_local_url = string.Empty; // 本地保存地址

    /// <summary>
    /// Raw bytes of the downloaded remote menu, held until SavePloyMenuFile writes them to disk.
    /// </summary>
    private byte[] m_RemotePloyMenuByte = null;

    public int TotalNumber
    {
        get { return m_UpdateTotalNumber; }
    }
    public int UpdateNumber
    {
        get { return m_UpdateResNumber; }
    }

    /// <summary>
    /// Must run before CheckUpdate. It sets the save folder to persistentDataPath + "Release/" +
    /// fully_aid + "/Config/Activity"; an empty remote URL or fully_aid makes CheckUpdate report
    /// false straight away.
    /// </summary>
    public void Init()
    {
        m_local_url = string.Format("{0}{1}/Config/Activity", persistentReleasePath, Singleton<ServiceInfo>.Instance.fully_aid);
        m_remote_url = Singleton<ServiceInfo>.Instance.activity_url;
        IsUpdate = false;
    }

    public static string persistentReleasePath
    {
        get { return persistentDataPath + "Release/"; }
    }

    public static string persistentDataPath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }
    /// <summary>
    /// Removing all event subscribers means callers have to subscribe again before the next check.
    /// </summary>
    public void Reset()
    {
        IsUpdate = false;
        m_local_activity_list.Clear();
        m_remote_activity_list.Clear();
        m_need_update_activity_list.Clear();
        CheckUpdateEvent = null;
        UpdateErrorEvent = null;
        UpdateStateEvent = null;
    }



    /// <summary>
    /// 开始更新
    /// </summary>
    public void StartUpdateActivity()
    {
        StartCoroutine(UpdateActivityFile());
    }
    /// <summary>
    /// 更新活动
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdateActivityFile()
    {
        // The total is fixed from the pending list at start, so TotalNumber and UpdateNumber give
        // progress, for example 2 of 5 after two files.
        m_UpdateTotalNumber = m_need_update_activity_list.Count;
        m_UpdateResNumber = 0;
        for (int i = 0; i < m_UpdateTotalNumber; i++)
        {
            var data = m_need_update_activity_list[i];
            // Each file is fetched from remote_url + fully_aid + "/ploy/" + id + ".xml", with
            // ActivityVersion added as the v query value.
            var url = string.Format("{0}{1}/ploy/{2}.xml?v={3}", m_remote_url, Singleton<ServiceInfo>.Instance.fully_aid, data.activity_id, ActivityVersion);
            var www = new WWW(url);
            yield return www;
            try
            {
                if (www.isDone)
                {
                    // On the first failed download the error event fires and the loop stops, so
                    // later files stay unwritten and the counter stays at the number finished.
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        UpdateErrorEvent();
                        break;
                    }
                    else
                    {
                        WriteAssetOnLocal(data, www.bytes);
                    }
                }

                // The counter rises and the state event fires only when no download error
                // occurred.
                m_UpdateResNumber++;
                UpdateStateEvent();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
    }

    /// <summary>
    /// 检查更新
    /// </summary>
    public void CheckUpdate()
    {
        // IsUpdate is set here and cleared only by Init and Reset.
        IsUpdate = true;
        if (string.IsNullOrEmpty(m_remote_url) || string.IsNullOrEmpty(Singleton<ServiceInfo>.Instance.fully_aid))
        {
            CheckUpdateEvent(false);
            return;
        }

        // 加载本地活动配置文件
        bool ret = ConfigManager.Get<PloyMenuLoader>().LoadXML(PloyMenuLoader.ployMenuFilePath, false);
        // When LoadXML returns true, the local list is left empty, so QueryNeedUpdateXML queues
        // every remote activity. Otherwise the menu is parsed from "config.bundle".
        if (ret)
        {
            m_local_activity_list = new Dictionary<string, NewActivityVersionData>();
            m_local_activity_list.Clear();
        }
        else
        {
            m_local_activity_list = ParseActivityList(ConfigManager.GetDocument(PloyMenuLoader.ployMenuFilePath + ".xml", "config.bundle"));
        }
        StartCoroutine(DownLoadRemoteActivityList());
    }

    /// <summary>
    /// Fetches remote_url + fully_aid + "/ployMenu.xml" with ActivityVersion as v, parses it into
    /// the remote list, and keeps its bytes for SavePloyMenuFile. A download error or an empty list
    /// raises the error event and skips the comparison.
    /// </summary>
    IEnumerator DownLoadRemoteActivityList()
    {
        var url = string.Format("{0}{1}/ployMenu.xml?v={2}", m_remote_url, Singleton<ServiceInfo>.Instance.fully_aid, ActivityVersion);
        var www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                UpdateErrorEvent();
                yield break;
            }
            var text = www.text;
            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(text);
            m_remote_activity_list = ParseActivityList(xmldoc);
            if (m_remote_activity_list.Count <= 0)
            {
                UpdateErrorEvent();
                yield break;
            }

            m_RemotePloyMenuByte = www.bytes;
        }

        QueryNeedUpdateXML();
    }

    /// <summary>
    /// An activity is queued when its id is absent locally or its version string differs. For
    /// example, local {a:1, b:2} and remote {a:1, b:3, c:1} queue b and c and report true. Ids
    /// found only in the local list are ignored.
    /// </summary>
    private void QueryNeedUpdateXML()
    {
        m_need_update_activity_list = new List<NewActivityVersionData>();
        m_need_update_activity_list.Clear();

        if (m_remote_activity_list == null || m_remote_activity_list.Count <= 0)
        {
            if (UpdateErrorEvent != null)
            {
                UpdateErrorEvent();
            }
            return;
        }
        // With no local list to compare against, every remote entry is queued and the check always
        // reports true.
        if (m_local_activity_list == null || m_local_activity_list.Count <= 0)
        {
            var iter = m_remote_activity_list.GetEnumerator();
            while (iter.MoveNext())
            {
                m_need_update_activity_list.Add(iter.Current.Value);
            }
            if (CheckUpdateEvent != null)
            {
                CheckUpdateEvent(true);
            }

            return;
        }
        var e = m_remote_activity_list.GetEnumerator();
        while (e.MoveNext())
        {
            var xml_name = e.Current.Key;
            var remote_data = e.Current.Value;
            if (!m_local_activity_list.ContainsKey(xml_name))
            {
                m_need_update_activity_list.Add(remote_data);
            }
            else
            {
                var local_data = m_local_activity_list[xml_name];
                // Versions are compared as exact strings, so "1.0" and "1" count as different and
                // trigger a download.
                if (!local_data.activity_version.Equals(remote_data.activity_version))
                {
                    m_need_update_activity_list.Add(remote_data);
                }
            }
        }

        CheckUpdateEvent(m_need_update_activity_list.Count > 0);
    }

    /// <summary>
    /// 解析活动版本信息列表
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    private Dictionary<string, NewActivityVersionData> ParseActivityList(XmlDocument document)
    {
        var result = new Dictionary<string, NewActivityVersionData>();
        if (document == null)
        {
            return null;
        }

        try
        {
            var rootNode = document.SelectSingleNode("l");
            var itemNodes = rootNode.SelectNodes("i");
            if (itemNodes != null && itemNodes.Count > 0)
            {
                for (var i = 0; i < itemNodes.Count; i++)
                {
                    var itemNode = itemNodes[i];
                    var element = (XmlElement)itemNode;
                    var data = new NewActivityVersionData();
                    data.activity_id = element.GetAttribute("b");
                    data.activity_version = element.GetAttribute("u");
                    if (result.ContainsKey(data.activity_id))
                    {
                        Debug.LogError("活动ID配置重复。");
                    }
                    else
                    {
                        result.Add(data.activity_id, data);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
        return result;
    }

    private void WriteAssetOnLocal(NewActivityVersionData data, byte[] bytes)
    {
        WriteAssetOnLocal(data.activity_id, bytes);
    }

    /// <summary>
    /// 保存资源到本地
    /// </summary>
    /// <param name="xml_name"></param>
    private void WriteAssetOnLocal(string xml_name, byte[] bytes)
    {
        var path = string.Format("{0}/{1}.xml", m_local_url, xml_name);
        if (!IsInsideLocalFolder(path))
        {
            Debug.LogError("活动文件路径无效: " + xml_name);
            return;
        }
        var file = new FileInfo(path);
        if (file.Exists)
        {
            DeleteAsset(path);
        }
        try
        {
            // FileInfo.Exists keeps the state read before the delete, so the directory is created
            // only when no file was there at first.
            if (!file.Exists)
            {
                Directory.CreateDirectory(file.DirectoryName);
            }
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
    /// <summary>
    /// Both paths are resolved to absolute form, and the root gets a trailing separator so a
    /// sibling folder such as "Activity2" does not match. Any path that GetFullPath rejects counts
    /// as outside.
    /// </summary>
    private bool IsInsideLocalFolder(string path)
    {
        try
        {
            var root = Path.GetFullPath(m_local_url + "/");
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void DeleteAsset(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }

    public void DeletePloyMenu()
    {
        var path = string.Format("{0}/{1}.xml", m_local_url, "ployMenu");
        DeleteAsset(path);
    }

    /// <summary>
    /// Writes the remote menu kept by the last successful menu download as the local
    /// "ployMenu.xml", then drops the bytes so a second call does nothing.
    /// </summary>
    public void SavePloyMenuFile()
    {
        if (m_RemotePloyMenuByte == null || m_RemotePloyMenuByte.Length <= 0)
        {
            return;
        }

        WriteAssetOnLocal("ployMenu", m_RemotePloyMenuByte);
        m_RemotePloyMenuByte = null;
    }
}
