using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// Opens, closes and finds panels by name. A panel's prefab is the asset of the same name in the
/// bundle "ui/panel/{name}.bundle" (lower case); it is made once, parented under its layer's root
/// and kept (hidden) when closed, until DestroyPanel or a scene change destroys it. Cells of pooled
/// lists load the same way. Opening and closing raise OpenPanelEvent and ClosePanelEvent with the
/// panel's name.
/// </summary>
public class PanelManager : MonoBehaviourSingleton<PanelManager>
{
    public static Camera uiCamera;

    private readonly Dictionary<string, UIBase> m_panels = new Dictionary<string, UIBase>();
    private readonly Dictionary<UILAYER, Transform> m_layers = new Dictionary<UILAYER, Transform>();
    private readonly Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();
    private readonly HashSet<string> m_preserved = new HashSet<string>();
    /// <summary>Panels hidden by HideAllPanel, shown again by ShowAllPanel.</summary>
    private readonly List<UIBase> m_hidden = new List<UIBase>();

    protected override void OnCreateInstance()
    {
        foreach (UILAYER layer in Enum.GetValues(typeof(UILAYER)))
        {
            GameObject go = new GameObject(layer.ToString());
            go.AddComponent<RectTransform>();
            go.transform.SetParent(transform, false);
            m_layers[layer] = go.transform;
        }
    }

    public static T OpenPanel<T>(string name, UILAYER layer = UILAYER.NORMAL, params object[] args) where T : UIBase
    {
        return OpenPanel(name, layer, args) as T;
    }

    /// <summary>
    /// Makes the panel if it is not loaded, shows it on top of its layer and runs its opening hooks.
    /// Returns null if the prefab is missing or has no UIBase.
    /// </summary>
    public static UIBase OpenPanel(string name, UILAYER layer = UILAYER.NORMAL, params object[] args)
    {
        PanelManager mgr = Instance;
        if (mgr == null)
        {
            Debug.LogError("PanelManager not created, cannot open " + name);
            return null;
        }
        UIBase panel = mgr.Find(name);
        Transform root = mgr.m_layers[layer];
        if (panel == null)
        {
            GameObject prefab = LoadPrefab(name);
            if (prefab == null)
            {
                return null;
            }
            GameObject go = UnityEngine.Object.Instantiate(prefab, root, false);
            go.name = name;
            panel = go.GetComponent<UIBase>();
            if (panel == null)
            {
                Debug.LogErrorFormat("panel {0} has no UIBase", name);
                UnityEngine.Object.Destroy(go);
                return null;
            }
            panel.panelName = name;
            mgr.m_panels[name] = panel;
        }
        else if (panel.transform.parent != root)
        {
            panel.transform.SetParent(root, false);
        }
        mgr.m_hidden.Remove(panel);
        panel.gameObject.SetActive(true);
        panel.transform.SetAsLastSibling();
        panel.DoOpen(args);
        GameEventManager.RaiseEvent(GameEventTypes.OpenPanelEvent, name);
        return panel;
    }

    /// <summary>Runs the panel's closing hooks and hides it.</summary>
    public static void ClosePanel(string name)
    {
        UIBase panel = Instance == null ? null : Instance.Find(name);
        if (panel == null)
        {
            return;
        }
        panel.DoClose();
        panel.gameObject.SetActive(false);
        GameEventManager.RaiseEvent(GameEventTypes.ClosePanelEvent, name);
    }

    /// <summary>Closes the panel, destroys it and lets its bundle go unless it is preserved.</summary>
    public static void DestroyPanel(string name)
    {
        PanelManager mgr = Instance;
        UIBase panel = mgr == null ? null : mgr.Find(name);
        if (panel == null)
        {
            return;
        }
        panel.DoClose();
        mgr.m_panels.Remove(name);
        mgr.m_hidden.Remove(panel);
        UnityEngine.Object.Destroy(panel.gameObject);
        AssetBundle bundle;
        string key = name.ToLower();
        if (!mgr.m_preserved.Contains(key) && mgr.m_bundles.TryGetValue(key, out bundle))
        {
            mgr.m_bundles.Remove(key);
            if (bundle != null)
            {
                bundle.Unload(false);
            }
        }
    }

    /// <summary>
    /// Destroys the panels of the LOW and NORMAL layers when the game leaves a scene (the next
    /// scene makes its own); HIGH ones (loading, the reconnect's prompts, system messages) stay.
    /// </summary>
    public static void DestroyScenePanels()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (UIBase panel in new List<UIBase>(Instance.m_panels.Values))
        {
            if (panel != null && panel.transform.parent != Instance.m_layers[UILAYER.HIGH])
            {
                DestroyPanel(panel.panelName);
            }
        }
    }

    /// <summary>Opens the panel when show is true, else closes it.</summary>
    public static void TurnPanel(string name, bool show)
    {
        if (show)
        {
            OpenPanel(name);
        }
        else
        {
            ClosePanel(name);
        }
    }

    /// <summary>The open panel of that name, or null.</summary>
    public static UIBase GetPanel(string name)
    {
        return GetPanel<UIBase>(name);
    }

    /// <summary>The open panel of that name, or null.</summary>
    public static T GetPanel<T>(string name) where T : UIBase
    {
        UIBase panel = Instance == null ? null : Instance.Find(name);
        if (panel == null || !panel.isOpen)
        {
            return null;
        }
        return panel as T;
    }

    public static bool IsOpen(string name)
    {
        return GetPanel<UIBase>(name) != null;
    }

    /// <summary>Refreshes the texts of every open panel after a language change.</summary>
    public static void SetAllOpenPanelLanguage()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (UIBase panel in new List<UIBase>(Instance.m_panels.Values))
        {
            if (panel != null && panel.isOpen)
            {
                panel.DoLanguage();
            }
        }
    }

    /// <summary>Hides every shown panel without closing it (cutscenes).</summary>
    public static void HideAllPanel()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (UIBase panel in Instance.m_panels.Values)
        {
            if (panel != null && panel.isOpen && panel.gameObject.activeSelf)
            {
                panel.gameObject.SetActive(false);
                Instance.m_hidden.Add(panel);
            }
        }
    }

    /// <summary>Shows again the panels HideAllPanel hid, if still open.</summary>
    public static void ShowAllPanel()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (UIBase panel in Instance.m_hidden)
        {
            if (panel != null && panel.isOpen)
            {
                panel.gameObject.SetActive(true);
            }
        }
        Instance.m_hidden.Clear();
    }

    /// <summary>
    /// Keeps the bundles of the panels preloaded per scene (PreloadPanelCfg) loaded for the whole
    /// run, so destroying such a panel does not unload them.
    /// </summary>
    public static void PreservePreloadPanelBundle()
    {
        if (Instance == null)
        {
            return;
        }
        PreloadPanelCfgLoader loader = ConfigManager.Get<PreloadPanelCfgLoader>();
        if (loader == null)
        {
            return;
        }
        foreach (PreloadPanelCfg cfg in loader.GetData().Values)
        {
            Instance.m_preserved.Add(cfg.Name.ToLower());
        }
    }

    /// <summary>
    /// Loads the UI prefab of that name from its bundle (kept open for further loads), or null.
    /// </summary>
    public static GameObject LoadPrefab(string name)
    {
        string key = name.ToLower();
        AssetBundle bundle = null;
        Dictionary<string, AssetBundle> bundles = Instance == null ? null : Instance.m_bundles;
        if (bundles == null || !bundles.TryGetValue(key, out bundle) || bundle == null)
        {
            bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/ui/panel/" + key + ".bundle");
            if (bundle == null)
            {
                Debug.LogErrorFormat("no bundle for UI prefab {0}", name);
                return null;
            }
            if (bundles != null)
            {
                bundles[key] = bundle;
            }
        }
        GameObject prefab = bundle.LoadAsset<GameObject>(name);
        if (prefab == null)
        {
            Debug.LogErrorFormat("no UI prefab {0} in its bundle", name);
        }
        return prefab;
    }

    /// <summary>
    /// Reads a manifest: json maps each field of T to a child path under root ("" is root itself).
    /// A GameObject field gets the child, a Transform field its transform, any other component field
    /// the child's component of that type. Unknown fields and missing children are logged.
    /// </summary>
    public static T ReadManifest<T>(string json, Transform root)
    {
        T manifest = Activator.CreateInstance<T>();
        if (string.IsNullOrEmpty(json) || root == null)
        {
            Debug.LogErrorFormat("empty manifest {0}", typeof(T).Name);
            return manifest;
        }
        object boxed = manifest;
        Dictionary<string, string> paths = JsonMapper.ToObject<Dictionary<string, string>>(json);
        foreach (KeyValuePair<string, string> pair in paths)
        {
            FieldInfo field = typeof(T).GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
            {
                Debug.LogErrorFormat("{0} has no field {1}", typeof(T).Name, pair.Key);
                continue;
            }
            Transform child = string.IsNullOrEmpty(pair.Value) ? root : root.Find(pair.Value);
            if (child == null)
            {
                Debug.LogErrorFormat("{0}.{1}: no child {2} under {3}", typeof(T).Name, pair.Key, pair.Value, root.name);
                continue;
            }
            object value;
            if (field.FieldType == typeof(GameObject))
            {
                value = child.gameObject;
            }
            else if (field.FieldType == typeof(Transform))
            {
                value = child;
            }
            else
            {
                Component c = child.GetComponent(field.FieldType);
                if (c == null)
                {
                    Debug.LogErrorFormat("{0}.{1}: {2} has no {3}", typeof(T).Name, pair.Key, pair.Value, field.FieldType.Name);
                    continue;
                }
                value = c;
            }
            field.SetValue(boxed, value);
        }
        return (T)boxed;
    }

    private UIBase Find(string name)
    {
        UIBase panel;
        if (name != null && m_panels.TryGetValue(name, out panel))
        {
            if (panel != null)
            {
                return panel;
            }
            m_panels.Remove(name);
        }
        return null;
    }
}
