using UnityEngine.UI;

/// <summary>
/// The fixed labels of BattleRecordPanel (mode tabs and stat titles), bound in the prefab and
/// filled from the language pack.
/// </summary>
[System.Serializable]
public struct RecordText
{
    public Text all;
    public Text soloText;
    public Text doubleText;
    public Text quadText;
    public Text battleTimes;
    public Text killNumber;
    public Text survivorNumber;
    public Text survivorRate;
    public Text maxRank;
}
