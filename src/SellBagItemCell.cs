/*
 * A loop-list cell: Init reads the manifest from panelData, and cellmanifest exposes the icon,
 * background and star references for the owner to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellBagItemCellManifest
{
	[UIManifestComment("物品图标")]
	public SImage photo = null;
	[UIManifestComment("物品背景")]
	public SImage photobg = null;
	[UIManifestComment("物品星级")]
	public Transform star = null;
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class SellBagItemCell : LoopViewPoolCell
{
	[UIComponentManifest(typeof(SellBagItemCellManifest))]
	public string panelData = null;
	
	private SellBagItemCellManifest m_manifest = null;
	
	
	public override void Init()
	{
		m_manifest = ReadManifest<SellBagItemCellManifest>(panelData);
	}
	
	/// <summary>
	/// Stays null until Init has run.
	/// </summary>
	public SellBagItemCellManifest cellmanifest
	{
		get { return m_manifest; }
	}


	
	public override void Reset()
	{
		base.Reset();
	}
	
}
