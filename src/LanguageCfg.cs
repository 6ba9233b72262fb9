/// <summary>
/// A language the player can choose: its name key in the language pack and its flag sprite.
/// </summary>
public class LanguageCfg
{
    public int ID;
    public string Language_String;
    public string Flag_No;
}
