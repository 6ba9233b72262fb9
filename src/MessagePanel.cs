/*
 * Shows a confirm dialog whose text comes from the first item of m_data. OK closes the panel,
 * invokes any OkMessageEvent handlers once and then drops them; Cancel closes and drops the
 * handlers without invoking them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MessagePanel : UIBase
{
    public delegate void OnOkMessage();    
    public event OnOkMessage OkMessageEvent;

    Text m_msg;
    GameObject m_okbtn;
    GameObject m_cancelbtn;
    protected override void Init()
    {
        m_msg = gameObject.transform.FindChild("msg").GetComponent<Text>();
        m_okbtn = gameObject.transform.FindChild("okbtn").gameObject;
        m_cancelbtn = gameObject.transform.FindChild("cancelbtn").gameObject;
    }

    protected override void OnStart()
    {
        // Without data the text is left as it was.
        if (m_data != null)
        {
            m_msg.text = (string)m_data[0];
        }
    }

    protected override void Register()
    {
        EventTriggerListener.Get(m_okbtn).AddEventListener(EventTriggerType.PointerClick, OnOkFun);
        EventTriggerListener.Get(m_cancelbtn).AddEventListener(EventTriggerType.PointerClick, OnCancelFun);
    }

    protected override void UnRegister()
    {
        EventTriggerListener.Get(m_okbtn).RemoveEventListener(EventTriggerType.PointerClick, OnOkFun);
        EventTriggerListener.Get(m_cancelbtn).RemoveEventListener(EventTriggerType.PointerClick, OnCancelFun);
    }

    /// <summary>
    /// Clearing the event after invoking it makes subscriptions one-shot.
    /// </summary>
    public void OnOkFun(BaseEventData evtdata)
    {
        PanelManager.ClosePanel("MessagePanel");
        if (OkMessageEvent != null)
        {
            OkMessageEvent();
            OkMessageEvent = null;
        }
    }

    /// <summary>
    /// Drops the handlers so a later OK cannot fire them.
    /// </summary>
    public void OnCancelFun(BaseEventData evtdata)
    {
        PanelManager.ClosePanel("MessagePanel");
        OkMessageEvent = null;
    }
}
