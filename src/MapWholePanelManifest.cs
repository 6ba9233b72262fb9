using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The whole map's widgets: the team list, the spawn point markers, the enemy reveal controls, the
/// map image, the two zone rings and the fog.
/// </summary>
public class MapWholePanelManifest
{
    [UIManifestComment("队伍列表")]
    public LoopVerticalScrollView teamScrollView;
    [UIManifestComment("出生点")]
    public Transform startPoint;
    [UIManifestComment("出生点提示")]
    public Transform tipStartPoint;
    [UIManifestComment("敌人出生点")]
    public Transform enemyInfo;
    [UIManifestComment("显示敌人出生点")]
    public Transform openDrop;
    [UIManifestComment("打开")]
    public Transform open;
    [UIManifestComment("地图")]
    public Transform Map;
    [UIManifestComment("花费")]
    public Text costCoin;
    [UIManifestComment("拥有")]
    public Text selfCoin;
    [UIManifestComment("目标圈")]
    public DrawCircle CirclePoint;
    [UIManifestComment("当前圈")]
    public DrawCircle ShrunkOnRing;
    [UIManifestComment("迷雾")]
    public MapFogControl mapFogControl;
}
