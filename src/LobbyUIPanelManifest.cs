/*
 * Groups the lobby main panel's widget references so that a panel can read them through one
 * object: mode and party controls, player name, avatar and coin balances, chat, the start and
 * confirmation buttons, and the grade display.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class LobbyUIPanelManifest
{
    [UIManifestComment("OpenMode")]
    public Transform OpenMode;
    [UIManifestComment("AllModes")]
    public Transform AllModes;
    [UIManifestComment("AutoParty")]
    public Transform AutoParty;
    [UIManifestComment("RoleName")]
    public Text roleName;
    [UIManifestComment("SilverCoinValue")]
    public Text SilverCoinValue;
    [UIManifestComment("GoldCoinValue")]
    public Text GoldCoinValue;
    [UIManifestComment("FaceIcon")]
    public SImage PlayerPhoto;
    [UIManifestComment("聊天view")]
    public ChatControl chatView;
    [UIManifestComment("startGame")]
    public Transform startGame;
    [UIManifestComment("Agree")]
    public Transform agree;
    [UIManifestComment("Ready")]
    public Transform ready;
    [UIManifestComment("Ok")]
    public Transform ok;
    [UIManifestComment("Go")]
    public Transform go;
    /// <summary>
    /// These two fields carry no UIManifestComment attribute, unlike the fields above.
    /// </summary>
    public Text gradeText;
    public SImage gradeIcon;
}
