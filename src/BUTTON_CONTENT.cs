/// <summary>
/// The action buttons an item tip can offer; each shows the language text "tips_button_{name}".
/// </summary>
public enum BUTTON_CONTENT
{
    PutOnSell,
    Sell,
    Equip,
    Use,
}
