/*
 * Holds the MapWholePanel's layout as public UI references, with no logic of its own. Each field
 * carries a UIManifestComment naming its role: the team list, the spawn-point markers and hint,
 * the enemy spawn-point view with its cost and own-coin texts, the map with the next and current
 * safe-zone circles, and the fog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 功能说明:MapWholePanel面板显示布局
/// </summary>
public class MapWholePanelManifest
{
    [UIManifestComment("队伍列表")]
    public LoopVerticalScrollView teamScrollView;
    [UIManifestComment("出生点")]
    public Transform startPoint;
    [UIManifestComment("设置出生点提示")]
    public Transform tipStartPoint;
    [UIManifestComment("查看敌人出生点")]
    public Transform enemyInfo;
    [UIManifestComment("展开的说明")]
    public Transform openDrop;
    [UIManifestComment("已开启查看")]
    public Transform open;
    [UIManifestComment("地图")]
    public Transform Map;
    [UIManifestComment("查看花费")]
    public Text costCoin;
    [UIManifestComment("自己的银币")]
    public Text selfCoin;
    [UIManifestComment("下一个安全区")]
    public DrawCircle CirclePoint;
    [UIManifestComment("当前安全区")]
    public DrawCircle ShrunkOnRing;
    [UIManifestComment("地图迷雾")]
    public MapFogControl mapFogControl;
}
