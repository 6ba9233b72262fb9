using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

/// <summary>
/// One transform per equipment slot, plus the equipment pool and item boxes.
/// </summary>
public class RoleBackpackPanelManifest
{
	public Transform Weapon;//武器
	public Transform Weapon2;//副武器
	public Transform Gun;//枪械
	public Transform Knife;//刀
	public Transform Bomb;//炸弹
	public Transform Hat;//头盔
	public Transform Cloth;//上衣
	public Transform Trousers;//裤子
	public Transform Bag;//背包
	public LoopViewPool equipPool;
	public Transform equipBox;
	public Transform ItemBox;
}
