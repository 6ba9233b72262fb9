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
