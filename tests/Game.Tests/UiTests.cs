using StandIn;
using UnityEngine;

/// <summary>
/// The UI's data as the program reads it through ConfigManager: the language pack in the chosen
/// language.
/// </summary>
[Collection("Config")]
public class UiTests
{
    public UiTests()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
    }

    [Fact]
    public void LanguagePackFollowsTheChosenLanguageAndFallsBackToTheFirst()
    {
        LanguagePackLoader pack = ConfigManager.Get<LanguagePackLoader>();
        int saved = LanguagePackLoader.curLanguageIndex;
        try
        {
            LanguagePackLoader.curLanguageIndex = 1;
            Assert.Equal("账号", pack.GetConfig("login_ui_acc"));
            LanguagePackLoader.curLanguageIndex = 2;
            Assert.Equal("Account", pack.GetConfig("login_ui_acc"));
            // A key without an English text shows the first language's.
            Assert.Equal("#3CE63C", pack.GetConfig("color_2"));
            Assert.Equal(string.Empty, pack.GetConfig("no_such_key"));
        }
        finally
        {
            LanguagePackLoader.curLanguageIndex = saved;
        }
    }
}

/// <summary>
/// Panels as the game opens them through PanelManager: a system tip shows in a free slot and hides
/// after two seconds.
/// </summary>
[Collection("Config")]
public class UiPanelTests
{
    public UiPanelTests()
    {
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
        MonoBehaviourSingleton<PanelManager>.CreateInstance();
    }

    [Fact]
    public void SystemTipShowsThenHidesAfterTwoSeconds()
    {
        GameItemUtil.ShowSystemMessage("hello");
        GameObject panel = PanelManager.GetPanel<SystemMessagePanel>("SystemMessagePanel").gameObject;
        Assert.Contains("[Text \"hello\"]", Player.Describe(panel));
        Player.RunUntil(() => false, 0.1f, 1.9f);
        Assert.Contains("hello", Player.Describe(panel));
        Player.RunUntil(() => false, 0.1f, 0.3f);
        Assert.DoesNotContain("hello", Player.Describe(panel));
    }
}
