/*
 * Holds references only; ChooseRolePanel's Init reads it from panelData, wires the three buttons
 * and hides the role cell template.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChooseRolePanelManifest
{
    /// <summary>
    /// OnStart clones this per role and names each copy by its index, which OnClickRole parses back
    /// into the selection.
    /// </summary>
    [UIManifestComment("role cell template (TriggerListener, child name: Text), one copy a role")]
    public GameObject m_roleItem;
    [UIManifestComment("selected role's name")]
    public Text m_selectedName;
    [UIManifestComment("enter the game with the selected role")]
    public TriggerListener m_enter;
    [UIManifestComment("delete the selected role")]
    public TriggerListener m_delete;
    [UIManifestComment("create a new role")]
    public TriggerListener m_create;
}
