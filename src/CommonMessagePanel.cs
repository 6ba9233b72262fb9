using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A confirm box: shows a text with an OK button and, when a cancel action is given, a cancel button.
/// Either button closes the panel, then runs its action.
/// </summary>
[XLua.Hotfix]
public class CommonMessagePanel : UIBase
{
    private Text m_msg;
    private GameObject m_cancel;
    private Action m_onOk;
    private Action m_onCancel;

    protected override void Init()
    {
        m_msg = GetTargetComponent<Text>("msg");
        m_cancel = GetTargetGameObject("cancel");
        SetButton(GetTargetComponent<TriggerListener>("ok"), EventTriggerType.PointerClick, OnOk);
        SetButton(GetTargetComponent<TriggerListener>("cancel"), EventTriggerType.PointerClick, OnCancel);
    }

    public void Init(Action onOk, string text)
    {
        Init(onOk, null, text);
        SetActive(m_cancel, false);
    }

    public void Init(Action onOk, Action onCancel, string text)
    {
        m_onOk = onOk;
        m_onCancel = onCancel;
        SetText(m_msg, text);
        SetActive(m_cancel, true);
    }

    private void OnOk(EventTriggerType type, GameObject go)
    {
        Action action = m_onOk;
        PanelManager.ClosePanel(panelName);
        if (action != null)
        {
            action();
        }
    }

    private void OnCancel(EventTriggerType type, GameObject go)
    {
        Action action = m_onCancel;
        PanelManager.ClosePanel(panelName);
        if (action != null)
        {
            action();
        }
    }
}
