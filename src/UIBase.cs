using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Base of every panel. PanelManager runs Init once after the panel's prefab is made, then OnStart
/// (with the open args in m_data) and Register on each opening; closing runs UnRegister and OnClose
/// and hides it. OnUpdate runs each frame while the panel is shown, Destroy when it is destroyed,
/// GetLanguageText again when the language changes.
/// </summary>
public class UIBase : MonoBehaviour
{
    /// <summary>The name the panel was opened with.</summary>
    [HideInInspector]
    public string panelName;
    /// <summary>The args of the last OpenPanel.</summary>
    [HideInInspector]
    public object[] m_data;
    [HideInInspector]
    public Transform cacheTransform;
    [HideInInspector]
    public int sortingOrder;

    private bool m_inited;
    private bool m_opened;

    public bool isOpen { get { return m_opened; } }

    protected virtual void Awake()
    {
        cacheTransform = transform;
    }

    protected virtual void Init() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
    protected virtual void Register() { }
    protected virtual void UnRegister() { }
    protected virtual void OnClose() { }
    protected virtual void Destroy() { }
    protected virtual void GetLanguageText() { }

    /// <summary>
    /// Called by PanelManager on each opening. A panel opened again while open gets the new args and
    /// OnStart, without a second Register.
    /// </summary>
    internal void DoOpen(object[] args)
    {
        if (cacheTransform == null)
        {
            cacheTransform = transform;
        }
        if (!m_inited)
        {
            m_inited = true;
            Init();
        }
        m_data = args;
        bool wasOpen = m_opened;
        m_opened = true;
        OnStart();
        if (!wasOpen)
        {
            Register();
        }
    }

    /// <summary>Called by PanelManager when the panel closes or is destroyed while open.</summary>
    internal void DoClose()
    {
        if (!m_opened)
        {
            return;
        }
        m_opened = false;
        UnRegister();
        OnClose();
    }

    internal void DoLanguage()
    {
        GetLanguageText();
    }

    void Update()
    {
        if (m_opened)
        {
            OnUpdate();
        }
    }

    void OnDestroy()
    {
        DoClose();
        Destroy();
    }

    protected T ReadManifest<T>(string json)
    {
        return PanelManager.ReadManifest<T>(json, cacheTransform);
    }

    protected string GetLanguageText(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }
        LanguagePackLoader loader = ConfigManager.Get<LanguagePackLoader>();
        return loader == null ? key : loader.GetConfig(key);
    }

    /// <summary>The child at path (relative to the panel root), or null.</summary>
    protected GameObject GetTargetGameObject(string path)
    {
        Transform t = string.IsNullOrEmpty(path) ? cacheTransform : cacheTransform.Find(path);
        if (t == null)
        {
            Debug.LogErrorFormat("{0}: no child {1}", name, path);
            return null;
        }
        return t.gameObject;
    }

    protected T GetTargetComponent<T>(string path) where T : Component
    {
        GameObject go = GetTargetGameObject(path);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>
    /// Binds cb to the listener's event of that type, replacing an earlier binding of the same type.
    /// userData is kept on the listener for the callback to read.
    /// </summary>
    protected void SetButton(TriggerListener listener, EventTriggerType type, Action<EventTriggerType, GameObject> cb, object userData = null)
    {
        if (listener == null)
        {
            return;
        }
        listener.SetListener(type, cb);
        listener.userData = userData;
    }

    /// <summary>Removes the listener's binding of that event type.</summary>
    protected void SetButtonRemove(TriggerListener listener, EventTriggerType type)
    {
        if (listener != null)
        {
            listener.SetListener(type, null);
        }
    }

    /// <summary>The component on the child at path under root, or null.</summary>
    protected T GetComponentInChildren<T>(Transform root, string path) where T : Component
    {
        Transform child = root == null ? null : root.Find(path);
        return child == null ? null : child.GetComponent<T>();
    }

    protected void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    protected void SetObjectActive(GameObject go, bool active)
    {
        SetActive(go, active);
    }

    /// <summary>Shows or hides the child at path under root.</summary>
    protected void SetActive(Transform root, string path, bool active)
    {
        Transform child = root == null ? null : root.Find(path);
        if (child != null)
        {
            SetActive(child.gameObject, active);
        }
    }

    protected void SetObjectActive(Transform root, string path, bool active)
    {
        SetActive(root, path, active);
    }

    protected void SetText(Text text, string value)
    {
        if (text != null)
        {
            text.text = value;
        }
    }

    protected void SetText(Text text, object value)
    {
        SetText(text, value == null ? string.Empty : value.ToString());
    }

    /// <summary>Sets the Text on the transform itself.</summary>
    protected void SetText(Transform t, string value)
    {
        if (t != null)
        {
            SetText(t.GetComponent<Text>(), value);
        }
    }

    protected void SetText(Transform t, object value)
    {
        SetText(t, value == null ? string.Empty : value.ToString());
    }

    /// <summary>Sets the Text on the child at path under t.</summary>
    protected void SetText(Transform t, string path, object value)
    {
        if (t == null)
        {
            return;
        }
        Transform child = t.Find(path);
        if (child != null)
        {
            SetText(child.GetComponent<Text>(), value);
        }
    }

    protected void SetTextFormat(Text text, string format, params object[] args)
    {
        SetText(text, string.Format(format, args));
    }

    /// <summary>Shows value in the colour the language pack gives for quality color ("color_N").</summary>
    protected void SetTextForColor(Text text, string value, int color)
    {
        SetText(text, string.Format("<color={0}>{1}</color>", GetLanguageText("color_" + color), value));
    }

    protected void SetPhoto(SImage image, string spriteName)
    {
        if (image != null)
        {
            image.SetSpriteName(spriteName);
        }
    }

    /// <summary>Sets the SImage on the transform itself.</summary>
    protected void SetPhoto(Transform t, string spriteName)
    {
        if (t != null)
        {
            SetPhoto(t.GetComponent<SImage>(), spriteName);
        }
    }

    protected void SetPhoto(Transform t, string path, string spriteName)
    {
        if (t == null)
        {
            return;
        }
        Transform child = t.Find(path);
        if (child != null)
        {
            SetPhoto(child.GetComponent<SImage>(), spriteName);
        }
    }

    protected void SetSlider(Slider slider, float value)
    {
        if (slider != null)
        {
            slider.value = value;
        }
    }
}
