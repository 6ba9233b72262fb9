using UnityEngine.UI;

/// <summary>
/// A short error shown over the scene: opened with (ErrorMessagePanelEnum, message); the
/// ErrorMessagePanelEnumMessage kind shows the message text, and the panel closes itself after
/// showTime seconds.
/// </summary>
[XLua.Hotfix]
public class ErrorMessagePanel : UIBase
{
    public float showTime = 2f;

    private Text m_message;
    private float m_left;

    protected override void Init()
    {
        m_message = GetTargetComponent<Text>("message");
    }

    protected override void OnStart()
    {
        ErrorMessagePanelEnum type = m_data != null && m_data.Length > 0 && m_data[0] is ErrorMessagePanelEnum ? (ErrorMessagePanelEnum)m_data[0] : ErrorMessagePanelEnum.ErrorMessagePanelEnumNone;
        string message = m_data != null && m_data.Length > 1 ? m_data[1] as string : null;
        SetText(m_message, type == ErrorMessagePanelEnum.ErrorMessagePanelEnumMessage ? message : string.Empty);
        m_left = showTime;
    }

    protected override void OnUpdate()
    {
        m_left -= UnityEngine.Time.deltaTime;
        if (m_left <= 0f)
        {
            PanelManager.ClosePanel(panelName);
        }
    }
}
