using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Creates a role. LoginState opens it with (slot, role count). Create sends NetworkManager.CreateRole
/// with the typed name; an empty name is refused with a system message. The role list the server
/// answers with opens ChooseRolePanel (LoginState). Back closes it when there are roles to go back to.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CreateRolePanel : UIBase
{
    [UIComponentManifestAttribute(typeof(CreateRolePanelManifest))]
    public string panelData;
    /// <summary>The class (RoleKeyCfg id) and portrait a new role gets.</summary>
    public int configId = 1;
    public int photoID = 1;

    private CreateRolePanelManifest manifest;
    private int m_slot;

    protected override void Init()
    {
        manifest = ReadManifest<CreateRolePanelManifest>(panelData);
        SetButton(manifest.m_create, EventTriggerType.PointerClick, OnCreate);
        SetButton(manifest.m_back, EventTriggerType.PointerClick, OnBack);
    }

    protected override void OnStart()
    {
        m_slot = GameConvert.IntConvert(m_data[0], -1);
        int roleCount = GameConvert.IntConvert(m_data[1]);
        manifest.m_name.text = string.Empty;
        SetActive(manifest.m_back.gameObject, roleCount > 0);
        // Without roles (the last one deleted) the role list is gone too.
        if (roleCount == 0)
        {
            PanelManager.ClosePanel("ChooseRolePanel");
        }
    }

    void OnCreate(EventTriggerType type, GameObject go)
    {
        string roleName = manifest.m_name.text.Trim();
        if (string.IsNullOrEmpty(roleName))
        {
            GameItemUtil.ShowSystemMessageByLanguage("create_role_name_empty");
            return;
        }
        NetworkManager.CreateRole(m_slot, roleName, configId, photoID);
    }

    void OnBack(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel(panelName);
    }
}
