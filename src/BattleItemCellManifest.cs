/*
 * Lists the Text components of one floating combat-text cell, with one label for each kind of text
 * such as player, beauty, monster, clone and HP or MP gain, bound through manifest fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleItemCellManifest
{
    [UIManifestComment("player数据显示")]
    public Text playerlabel;
    [UIManifestComment("美人数据显示")]
    public Text beautylabel;
    [UIManifestComment("暴击数据显示")]
    public Text playerValabel;
    [UIManifestComment("狂怒数据显示")]
    public Text playerCIRlabel;
    [UIManifestComment("monster数据显示")]
    public Text monsterlabel;
    [UIManifestComment("HPdrag数据显示")]
    public Text HPdraglabel;
    [UIManifestComment("MPdrag数据显示")]
    public Text MPdraglabel;

    [UIManifestComment("clone数据显示")]
    public Text Clonelabel;

}
