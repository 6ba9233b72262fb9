using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The client's start-up settings: the attributes of clientConfig.json (the app's copy, then the
/// local copy at client_config_local) and the versions the updater keeps. A value may name the
/// app's folders as {0:persistentDataPath} or {0:streamingAssetsPath} and the time as {0:ticks};
/// GetAttibute fills them in through PathFormatter.
/// The versions are what this install has: the app's copy gives them, SaveClientConfig keeps them in
/// PlayerPrefs, and a later text does not change them (the local copy is the downloaded remote
/// config, written before its patch is installed).
/// </summary>
public static class GameInfoManager
{
    private static Dictionary<string, string> m_attributes = new Dictionary<string, string>();
    private static readonly string[] s_versionKeys = { "patch_version", "pack_version", "server_list_version", "sub_assets_version" };
    private const string SavedPrefix = "updater_";

    public static void Init()
    {
        m_attributes.Clear();
    }

    /// <summary>
    /// Adds the attributes of a clientConfig.json text; a later file overrides earlier keys.
    /// False when the text is not a JSON object.
    /// </summary>
    public static bool LoadClientConfigLocal(string json)
    {
        try
        {
            JsonData data = JsonMapper.ToObject(json);
            if (!data.IsObject)
            {
                return false;
            }
            foreach (string key in data.Keys)
            {
                if (m_attributes.ContainsKey(key) && System.Array.IndexOf(s_versionKeys, key) >= 0)
                {
                    continue;
                }
                JsonData value = data[key];
                m_attributes[key] = value == null ? string.Empty : value.ToString();
            }
            foreach (string key in s_versionKeys)
            {
                if (PlayerPrefs.HasKey(SavedPrefix + key))
                {
                    m_attributes[key] = PlayerPrefs.GetString(SavedPrefix + key);
                }
            }
            return true;
        }
        catch (JsonException e)
        {
            Debug.LogWarning(e.Message);
            return false;
        }
    }

    /// <summary>
    /// The remote clientConfig.json's versions; null when the text does not parse.
    /// </summary>
    public static ClientConfig LoadClientConfigRemote(string json)
    {
        try
        {
            return JsonMapper.ToObject<ClientConfig>(json);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Keeps the versions for the next start and writes the attributes to the local copy.
    /// </summary>
    public static void SaveClientConfig()
    {
        foreach (string key in s_versionKeys)
        {
            string version;
            if (m_attributes.TryGetValue(key, out version))
            {
                PlayerPrefs.SetString(SavedPrefix + key, version);
            }
        }
        string path = GetAttibute("client_config_local");
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, JsonMapper.ToJson(m_attributes));
    }

    public static string GetAttibute(string key)
    {
        string value;
        if (!m_attributes.TryGetValue(key, out value) || string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        Dictionary<string, string> paths = new Dictionary<string, string>();
        paths["persistentDataPath"] = Application.persistentDataPath;
        paths["streamingAssetsPath"] = Application.streamingAssetsPath;
        return string.Format(new PathFormatter(), value, paths);
    }

    public static bool GetAttibuteBool(string key)
    {
        string value = GetAttibute(key);
        bool result;
        if (bool.TryParse(value, out result))
        {
            return result;
        }
        return GetAttibuteInt(key) != 0;
    }

    public static int GetAttibuteInt(string key)
    {
        int result;
        int.TryParse(GetAttibute(key), out result);
        return result;
    }

    private static long GetAttibuteLong(string key)
    {
        long result;
        long.TryParse(GetAttibute(key), out result);
        return result;
    }

    public static bool IsSmallClient
    {
        get { return GetAttibuteInt("small_client") != 0; }
    }

    public static long PatchVersion
    {
        get { return GetAttibuteLong("patch_version"); }
        set { m_attributes["patch_version"] = value.ToString(); }
    }

    public static int PackVersion
    {
        get { return GetAttibuteInt("pack_version"); }
        set { m_attributes["pack_version"] = value.ToString(); }
    }

    public static long ServerListVersion
    {
        get { return GetAttibuteLong("server_list_version"); }
        set { m_attributes["server_list_version"] = value.ToString(); }
    }

    public static int SubAssetsVersion
    {
        get { return GetAttibuteInt("sub_assets_version"); }
        set { m_attributes["sub_assets_version"] = value.ToString(); }
    }
}
