/*
 * A pooled tab button for choosing a chat channel. The label comes from the manifest, and the
 * click listener is a separate serialized field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

public class ChatTabCellManifest
{
    [UIManifestComment("按钮名")]
    public UnityEngine.UI.Text btnlabel;
}

[Hotfix]
public class ChatTabCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatTabCellManifest))]
    public string panelData;
    private ChatTabCellManifest m_manifest;
    /// <summary>
    /// Assigned in the inspector rather than through the manifest, so it does not depend on Init.
    /// </summary>
    public TriggerListener selectbtn;

    public override void Init()
    {
        m_manifest = ReadManifest<ChatTabCellManifest>(panelData);
    }

    public ChatTabCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }
}
