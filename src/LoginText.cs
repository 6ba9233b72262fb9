using UnityEngine.UI;

/// <summary>
/// The login panel's fixed labels, bound in the prefab and filled from the language pack.
/// </summary>
[System.Serializable]
public struct LoginText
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
