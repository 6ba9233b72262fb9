using UnityEngine.UI;

/// <summary>
/// The login panel's fixed labels, bound in the prefab and filled from the language pack. A class, so
/// a copied panel's labels point into the copy.
/// </summary>
[System.Serializable]
public class LoginText
{
    public Text bulletText;
    public Text accountText;
    public Text accountLableText;
    public Text passWordText;
    public Text accountPlaceText;
    public Text passPlaceText;
    public Text passWordPlaceText;
    public Text servermessageText;
    public Text serverText;
    public Text mainText;
}
