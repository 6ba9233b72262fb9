/*
 * Marked Serializable so Unity stores these Text references inside the owning panel's own field
 * and shows them in the Inspector. The class has no logic, only label slots; some other code has
 * to fill them in.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// The fixed labels of LobbyFriendPanel, set from the language pack (lfp_* keys).
/// </summary>
[Serializable]
public class FriendText
{
    public Text friendText;
    public Text friendText1;
    public Text addFriText;
    public Text addFriText1;
    public Text mailText;
    public Text mailText1;
    public Text titleText;
    public Text mailTitleText;
    public Text sendText;
    public Text contentText;
    public Text beAddText;
    public Text addText;
    public Text beAddImaText;
    public Text addImaText;
    public Text beAddTitleText;
    public Text addTitleText;
    public Text inputText;
    public Text buttonText;
    public Text refreshText;
    public Text mailContentTitleText;
    public Text mailContentButtonText;
}
