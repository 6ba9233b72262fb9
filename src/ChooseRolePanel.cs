using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The account's roles; LoginState opens it with a List&lt;RoleInfo&gt;. A click on a role selects it
/// (the first is selected on opening); enter chooses it (NetworkManager.ChooseRole), delete deletes
/// it (the server answers the new list), create opens CreateRolePanel over it. It closes when the
/// chosen role's scene starts loading.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChooseRolePanel : UIBase
{
    [UIComponentManifestAttribute(typeof(ChooseRolePanelManifest))]
    public string panelData;

    private ChooseRolePanelManifest manifest;
    private List<RoleInfo> m_roles;
    private List<GameObject> m_items = new List<GameObject>();
    private int m_selected;

    protected override void Init()
    {
        manifest = ReadManifest<ChooseRolePanelManifest>(panelData);
        SetActive(manifest.m_roleItem, false);
        SetButton(manifest.m_enter, EventTriggerType.PointerClick, OnEnter);
        SetButton(manifest.m_delete, EventTriggerType.PointerClick, OnDelete);
        SetButton(manifest.m_create, EventTriggerType.PointerClick, OnCreate);
    }

    protected override void OnStart()
    {
        m_roles = (List<RoleInfo>)m_data[0];
        // Cells are named by their index and reused; the ones beyond the list are hidden.
        for (int i = 0; i < m_roles.Count; i++)
        {
            if (i == m_items.Count)
            {
                GameObject item = Object.Instantiate(manifest.m_roleItem, manifest.m_roleItem.transform.parent, false);
                item.name = i.ToString();
                SetButton(item.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, OnClickRole);
                m_items.Add(item);
            }
            SetActive(m_items[i], true);
            SetText(m_items[i].transform, "name", m_roles[i].RoleName);
        }
        for (int i = m_roles.Count; i < m_items.Count; i++)
        {
            SetActive(m_items[i], false);
        }
        Select(0);
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
    }

    void Select(int index)
    {
        m_selected = index;
        SetText(manifest.m_selectedName, index < m_roles.Count ? m_roles[index].RoleName : string.Empty);
    }

    void OnClickRole(EventTriggerType type, GameObject go)
    {
        Select(GameConvert.IntConvert(go.name));
    }

    void OnEnter(EventTriggerType type, GameObject go)
    {
        if (m_selected < m_roles.Count)
        {
            NetworkManager.ChooseRole(m_roles[m_selected].RoleName);
        }
    }

    void OnDelete(EventTriggerType type, GameObject go)
    {
        if (m_selected < m_roles.Count)
        {
            NetworkManager.DeleteRole(m_roles[m_selected].RoleName);
        }
    }

    void OnCreate(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("CreateRolePanel", UILAYER.NORMAL, -1, m_roles.Count);
    }

    void OnChangeScene(GameEventTypes eventType, params object[] args)
    {
        PanelManager.ClosePanel(panelName);
    }
}
