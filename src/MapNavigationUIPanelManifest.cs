using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 功能说明:MapNavigationUIPanel面板显示布局
/// </summary>
public class MapNavigationUIPanelManifest
{
	/// <summary>
	/// 地图上坐标
	/// </summary>
	public Text m_mapPos;
	/// <summary>
	/// 小地图
	/// </summary>
	public SImage m_miniMap;
	/// <summary>
	/// 放大地图
	/// </summary>
	public Transform m_extendMap;
	/// <summary>
	/// 小地图按钮
	/// </summary>
	public TriggerListener m_mapTrigger;
	/// <summary>
	/// 圈圈信息
	/// </summary>
	public Transform info;
	/// <summary>
	/// 安全距离text
	/// </summary>
	public Text safeDistanceText;
	/// <summary>
	/// 倒计时结束时间text
	/// </summary>
	public Text CircleTimeCountDownText;
    /// <summary>
    /// 可见区域
    /// </summary>
    public DrawCircle CirclePoint;
    /// <summary>
    /// 小地图上面的圈圈
    /// </summary>
    public DrawCircle ShrunkOnRing;
    /// <summary>
    /// 广播开始战斗
    /// </summary>
    public Transform startBattle;

    /// <summary>
    /// 等待队伍集合
    /// </summary>
    public Transform waitLeader;
}
