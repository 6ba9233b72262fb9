/*
 * Reads the cell's bindings from its serialized manifest text. It then wires the agree and refuse
 * clicks to the enclosing LobbyFriendPanel, passing the cell's GameObject rather than the button
 * that was clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

/// <summary>
/// One friend request of LobbyFriendPanel. Its agree and refuse buttons call the panel's
/// OnClickAgreeFriend / OnClickRefuseFriend with the cell, whose name is the request's index.
/// </summary>
[Hotfix]
public class FriendRequestCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(FriendRequestCellManifest))]
    public string panelData;
    private FriendRequestCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<FriendRequestCellManifest>(panelData);
        // Either button may be missing from the manifest; a missing button simply gets no
        // listener.
        if (m_manifest.agree != null)
        {
            m_manifest.agree.SetListener(EventTriggerType.PointerClick, delegate (EventTriggerType type, GameObject go)
            {
                // The panel is looked up on every click rather than cached, so the click goes to
                // whichever panel the cell sits under at that moment. With no panel above it, the
                // click does nothing.
                LobbyFriendPanel panel = GetComponentInParent<LobbyFriendPanel>();
                if (panel != null)
                {
                    panel.OnClickAgreeFriend(type, gameObject);
                }
            });
        }
        if (m_manifest.refuse != null)
        {
            m_manifest.refuse.SetListener(EventTriggerType.PointerClick, delegate (EventTriggerType type, GameObject go)
            {
                LobbyFriendPanel panel = GetComponentInParent<LobbyFriendPanel>();
                if (panel != null)
                {
                    panel.OnClickRefuseFriend(type, gameObject);
                }
            });
        }
    }

    public FriendRequestCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
}
