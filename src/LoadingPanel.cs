using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen: shows LoadingMsg (child "msg") and, when useImage is set, the background
/// image (child "bg"). It closes itself once a scene has been entered.
/// </summary>
[XLua.Hotfix]
public class LoadingPanel : UIBase
{
    public bool useImage;
    public LoadingEnum LoadingType;
    public string LoadingMsg;

    private Text m_msg;
    private GameObject m_bg;

    protected override void Init()
    {
        m_msg = GetTargetComponent<Text>("msg");
        m_bg = GetTargetGameObject("bg");
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    protected override void OnUpdate()
    {
        SetText(m_msg, LoadingMsg);
        SetActive(m_bg, useImage);
    }

    private void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
        PanelManager.ClosePanel(panelName);
    }
}
