/*
 * Shows a localized help message in a hint panel. ShowHelpMessage moves the help text under the
 * content node before filling it, the confirm and exit buttons both close the panel, and the
 * remaining lifecycle overrides do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

public class HintMainPanelManifest
{
    public Transform helpText;
    public Transform content;
}

[Hotfix(HotfixFlag.Stateless)]
public class HintMainPanel : UIBase 
{
    [UIComponentManifest(typeof(HintMainPanelManifest))]
    public string panelData;
    private HintMainPanelManifest manifest;

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        manifest = ReadManifest<HintMainPanelManifest>(panelData);
    }

    /// <summary>
    /// 在Init之后调用,初始化一些数据，使用由逻辑层传过来的数据
    /// </summary>
    protected override void OnStart()
    {
    }

    public void ShowHelpMessage(string message)
    {
        // Reparenting happens before the text is set; SetParent without a second argument keeps
        // the text's world position.
        manifest.helpText.SetParent(manifest.content);

        SetText(manifest.helpText, GetLanguageText(message));
    }

    public void OnclickEvent(EventTriggerType type, GameObject go)
    {
        // Names are compared exactly; any other button name is ignored.
        switch (go.name)
        {
            case "confirm":
                PanelManager.ClosePanel("HintMainPanel");
                break;
            case "Exit":
                PanelManager.ClosePanel("HintMainPanel");
                break;
        }
    }

    /// <summary>
    /// 每帧调用,包括最开始调用的start函数
    /// </summary>
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 注册界面相关事件
    /// </summary>
    protected override void Register()
    {
    }

    /// <summary>
    /// 反注册界面相关事件r
    /// </summary>
    protected override void UnRegister()
    {
    }

    /// <summary>
    /// 析构,退出使用
    /// </summary>
    protected override void Destroy()
    {
    }
    
}
