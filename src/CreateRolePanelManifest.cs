/*
 * Holds the controls CreateRolePanel reads from its panelData: the name input, plus the create and
 * back buttons it binds.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateRolePanelManifest
{
    [UIManifestComment("role name input")]
    public InputField m_name;
    [UIManifestComment("create button")]
    public TriggerListener m_create;
    [UIManifestComment("back to the role list (only when there are roles)")]
    public TriggerListener m_back;
}
