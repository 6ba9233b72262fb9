using System;
using UnityEngine.UI;

/// <summary>
/// The fixed labels of DualTouchPanel (settings, countdown title, kills, players left, cancel,
/// exit), set from the language pack; bound in the panel's prefab.
/// </summary>
[Serializable]
public class DualText
{
    public Text setText;
    public Text countTitleText;
    public Text killText;
    public Text leftText;
    public Text cancelText;
    public Text exitText;
}
