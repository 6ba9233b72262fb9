/*
 * A pooled chat line in the city view, with rich text and a channel label. OnStart wires the
 * text's click callbacks. A click on the text opens ChatUIPanel on the NORMAL layer with the
 * stored channel. A click on a link only logs its name.
 */
using UnityEngine;
using XLua;

public class ChatInCityCellManifest
{
    [UIManifestComment("聊天文本")]
    public UGUIRichText text;

    [UIManifestComment("聊天频道图")]
    public UnityEngine.UI.Text channelIcon;

}

[Hotfix]
public class ChatInCityCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatInCityCellManifest))]
    public string panelData;
    private ChatInCityCellManifest m_manifest;
    /// <summary>
    /// Holds the enum's default until SetChannel is called; OnClick passes whatever is stored.
    /// </summary>
    CHAT_CHANNEL chanel;

    public override void Init()
    {
        m_manifest = ReadManifest<ChatInCityCellManifest>(panelData);
    }

    public ChatInCityCellManifest cellmanifest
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

    public override void OnStart()
    {
        // Relies on Init having loaded the manifest; the callbacks are assigned, not added, so
        // they replace any earlier ones.
        m_manifest.text.onHrefClick = OnHrefClick;
        m_manifest.text.onClick = OnClick;
    }

    public void SetChannel(CHAT_CHANNEL chanel)
    {
        this.chanel = chanel;
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("点击了 " + hrefName);
    }

    void OnClick()
    {
        // The channel is passed as the panel argument, so the panel opens on the line's channel.
        PanelManager.OpenPanel("ChatUIPanel", UILAYER.NORMAL, chanel);
    }

    public void LayoutRebuild()
    {
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(cacheRectTransform);
    }
}
