/*
 * Keeps a list of ground drops, sorted by key, that mirrors the scene's "pubg_drop_rec" record,
 * and drives the pick-up prompt from that list. On scene entry every existing row becomes a box
 * and a change callback is registered. Added rows create boxes, and removed rows queue their keys
 * for deletion. Each Update first drains that queue, then finds the in-range box nearest the main
 * player and shows or hides the PickUpPanel. Leaving the scene stops all effects and empties the
 * list; the list and the queue are static.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceBoxManager : ManagerTemplate<ResourceBoxManager>
{
	/// <summary>
	/// One drop on the ground. Ordering compares Key only, which lets BinarySearch on the list find
	/// a box from a probe that has just its Key set.
	/// </summary>
	public class ResourceBox : IComparable<ResourceBoxManager.ResourceBox>
	{
		public long Key;
		public EffectObject effectObj;
		public string itemList;
		public Vector3 position;
		/// <summary>
		/// Horizontal radius for opening. It is compared squared against the player's distance on
		/// the XZ plane.
		/// </summary>
		public float OpenRange;
		public bool IsBox;
		public int ItemID;
		int IComparable<ResourceBoxManager.ResourceBox>.CompareTo(ResourceBoxManager.ResourceBox other)
		{
			return this.Key.CompareTo(other.Key);
		}
	}
	private PickUpPanel pickUpPanel;
	private const int DeadBoxEffectID = 444444;
	private const int DeadBoxOpenRange = 2;
	/// <summary>
	/// Shared probe whose Key is overwritten before each BinarySearch, so lookups do not allocate a
	/// new box.
	/// </summary>
	private static ResourceBoxManager.ResourceBox m_tempResourceBox = new ResourceBoxManager.ResourceBox();
	/// <summary>
	/// Always sorted ascending by Key: inserts go to the BinarySearch position and duplicate keys
	/// are refused.
	/// </summary>
	private static List<ResourceBoxManager.ResourceBox> m_resourceBoxList = new List<ResourceBoxManager.ResourceBox>();
	/// <summary>
	/// Keys of removed rows, applied and cleared at the start of the next Update.
	/// </summary>
	private static List<long> m_destroyList = new List<long>();
	private NetObject Scene;
	public static List<ResourceBoxManager.ResourceBox> ResourceBoxList
	{
		get
		{
			return ResourceBoxManager.m_resourceBoxList;
		}
	}
	protected override void InitManager()
	{
		GameEventManager.RegisterEvent(GameEventTypes.EnterScene, new GameEventCallback(this.OnSceneReady));
		GameEventManager.RegisterEvent(GameEventTypes.ExitScene, new GameEventCallback(this.OnExitScene));
	}
	/// <summary>
	/// Row columns read: 0 key, 1 comma-separated item list, 2 to 4 position, 5 item ID, and 6 box
	/// flag, where only 1 means a box. Rows that fail to read are skipped.
	/// </summary>
	private void OnSceneReady(GameEventTypes eventType, params object[] args)
	{
		this.Scene = NetObjectManager.Scene;
		if (this.Scene == null)
		{
			return;
		}
		int recordRowNum = this.Scene.GetRecordRowNum("pubg_drop_rec");
		List<object> list = new List<object>();
		Vector3 position = Vector3.zero;
		for (int i = 0; i < recordRowNum; i++)
		{
			if (this.Scene.GetRecordRow("pubg_drop_rec", i, ref list))
			{
				long nNetObjID = GameConvert.LongConvert(list[0], 0L);
				string itemList = GameConvert.StringConvert(list[1]);
				position.x = GameConvert.FloatConvert(list[2], 0f);
				position.y = GameConvert.FloatConvert(list[3], 0f);
				position.z = GameConvert.FloatConvert(list[4], 0f);
				int nEntityItemID = GameConvert.IntConvert(list[5], 0);
				bool isBox = (GameConvert.IntConvert(list[6], 0) == 1) ? true : false;
				ResourceBoxManager.ResourcesBox(nNetObjID, position, itemList, nEntityItemID, isBox);
			}
		}
		this.Scene.RegisterRecordChange("pubg_drop_rec", new NetObjectRecordChangeCallback(this.PubgDropRecChangeCallBack));
	}
	private void OnExitScene(GameEventTypes eventType, params object[] args)
	{
		ResourceBoxManager.DestroyAllResourcesBox();
	}
	/// <summary>
	/// Only row additions and removals are handled; other change types leave the boxes untouched.
	/// </summary>
	private void PubgDropRecChangeCallBack(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
	{
		Vector3 position = Vector3.zero;
		switch (changeType)
		{
		case NetObjectRecordChangeTypes.AddRow:
		{
			List<object> list = new List<object>();
			if (this.Scene.GetRecordRow("pubg_drop_rec", row, ref list))
			{
				long nNetObjID = GameConvert.LongConvert(list[0], 0L);
				string itemList = GameConvert.StringConvert(list[1]);
				position.x = GameConvert.FloatConvert(list[2], 0f);
				position.y = GameConvert.FloatConvert(list[3], 0f);
				position.z = GameConvert.FloatConvert(list[4], 0f);
				int nEntityItemID = GameConvert.IntConvert(list[5], 0);
				bool isBox = (GameConvert.IntConvert(list[6], 0) == 1) ? true : false;
				ResourceBoxManager.ResourcesBox(nNetObjID, position, itemList, nEntityItemID, isBox);
			}
			break;
		}
		case NetObjectRecordChangeTypes.RemoveRow:
		{
			// The removed row's values arrive in oldValue, and its first column is the box key.
			List<object> removedRow = (List<object>)oldValue;
			if (removedRow == null)
			{
				return;
			}
			long key = GameConvert.LongConvert(removedRow[0], 0L);
			// Removal is deferred, so the box and its effect stay until the next Update.
			ResourceBoxManager.DestroyBox(key);
			break;
		}
		}
	}
	/// <summary>
	/// Resolves the effect and open range for a row and passes them to the seven-argument overload.
	/// For a non-box with item ID 0, the ID comes from the first item-list entry, so "1203,5" gives
	/// 1203. Equipment config is tried first, then item config, using its DropEffectID and
	/// PickupRange. Execution then continues to the drop table with that ID. With no drop-table
	/// entry, only a box with item ID 0 is added, using DeadBoxEffectID and DeadBoxOpenRange.
	/// Exceptions are logged with the item ID and not rethrown.
	/// </summary>
	public static void ResourcesBox(long key, Vector3 position, string ItemList, int itemID, bool isBox)
	{
		try
		{
			if (!isBox && itemID == 0)
			{
				itemID = GameConvert.IntConvert(ItemList.Split(new char[]
				{
					','
				})[0], 0);
				EquipMainCfg equipCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(itemID);
				if (equipCfg != null)
				{
					ResourceBoxManager.ResourcesBox(key, position, GameConvert.IntConvert(equipCfg.DropEffectID), isBox, itemID, equipCfg.PickupRange, ItemList);
				}
				else
				{
					ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemID);
					if (itemCfg != null)
					{
						ResourceBoxManager.ResourcesBox(key, position, GameConvert.IntConvert(itemCfg.DropEffectID), isBox, itemID, itemCfg.PickupRange, ItemList);
					}
				}
			}
			pubg_drop_main dropCfg = ConfigManager.Get<PubgDropMainLoader>().GetValue(itemID);
			if (dropCfg == null)
			{
				if (isBox && itemID == 0)
				{
					ResourceBoxManager.ResourcesBox(key, position, DeadBoxEffectID, isBox, itemID, DeadBoxOpenRange, ItemList);
				}
			}
			else
			{
				ResourceBoxManager.ResourcesBox(key, position, dropCfg.effectID, isBox, itemID, (float)dropCfg.OpenRange, ItemList);
			}
		}
		catch (Exception ex)
		{
			Debug.LogErrorFormat("Failed to drop item{0}.{1}", new object[]
			{
				itemID,
				ex.Message
			});
		}
	}
	public void Update()
	{
		ResourceBoxManager.UpdateDestroyList();
		this.CheckCanOpenResourcesBox();
	}
	/// <summary>
	/// Adds one box at its sorted position and refuses a key already present, with a warning. An
	/// effect plays only for a positive effectID, but a box without one still counts for pick-up
	/// range.
	/// </summary>
	public static void ResourcesBox(long key, Vector3 position, int effectID, bool isBox, int itemID, float openRange, string itemList)
	{
		ResourceBoxManager.m_tempResourceBox.Key = key;
		// A miss returns the complement of the insertion index, and ~index restores it to keep the
		// order.
		int index = ResourceBoxManager.m_resourceBoxList.BinarySearch(ResourceBoxManager.m_tempResourceBox);
		if (index >= 0)
		{
			Debug.LogWarning("Duplicated key in ResourceBoxManager");
			return;
		}
		ResourceBoxManager.ResourceBox resourceBox = new ResourceBoxManager.ResourceBox();
		resourceBox.Key = key;
		resourceBox.position = position;
		resourceBox.IsBox = isBox;
		resourceBox.ItemID = itemID;
		resourceBox.OpenRange = openRange;
		resourceBox.itemList = itemList;
		if (effectID > 0)
		{
			resourceBox.effectObj = EffectManager.Play(effectID, position, Quaternion.identity, EffectRuntimeQuality.High);
		}
		ResourceBoxManager.m_resourceBoxList.Insert(~index, resourceBox);
	}
	/// <summary>
	/// Height is ignored because the Y offset is zeroed before squaring. nearestSqrDistance starts
	/// at 100, so a box becomes CanPickBox only if it is within 10 units and nearer than earlier
	/// boxes this frame. For example, in-range boxes at squared distances 9 then 4 leave the second
	/// selected. The panel is opened on the first in-range box and kept afterwards.
	/// </summary>
	private void CheckCanOpenResourcesBox()
	{
		PlayerEntity mainPlayer = EntityManager.MainPlayer;
		if (mainPlayer == null)
		{
			return;
		}
		int configID = NetObjectManager.Scene.ConfigID;
		// Scene config 1 skips the scan and leaves the panel as it was.
		if (configID == 1)
		{
			return;
		}
		Vector3 position = mainPlayer.Position;
		float nearestSqrDistance = 100f;
		bool anyInRange = false;
		for (int i = 0; i < ResourceBoxManager.m_resourceBoxList.Count; i++)
		{
			ResourceBoxManager.ResourceBox resourceBox = ResourceBoxManager.m_resourceBoxList[i];
			Vector3 offset = resourceBox.position - position;
			offset.y = 0f;
			float sqrMagnitude = offset.sqrMagnitude;
			if (sqrMagnitude <= resourceBox.OpenRange * resourceBox.OpenRange)
			{
				anyInRange = true;
				if (this.pickUpPanel == null)
				{
					this.pickUpPanel = PanelManager.OpenPanel<PickUpPanel>("PickUpPanel", UILAYER.NORMAL, new object[0]);
				}
				// The selection from before this iteration is kept so the panel refreshes when it
				// was hidden or when this box differs from that selection.
				ResourceBoxManager.ResourceBox canPickBox = this.pickUpPanel.CanPickBox;
				if (sqrMagnitude < nearestSqrDistance)
				{
					this.pickUpPanel.CanPickBox = resourceBox;
					nearestSqrDistance = sqrMagnitude;
				}
				if (!this.pickUpPanel.pickUpGoIsVisible || canPickBox != resourceBox)
				{
					this.pickUpPanel.pickUpGoIsVisible = true;
					this.pickUpPanel.SetVisbale();
				}
			}
		}
		// With nothing in range the panel is hidden and its selection cleared, but the panel stays
		// open and cached.
		if (!anyInRange && this.pickUpPanel != null)
		{
			this.pickUpPanel.pickUpGoIsVisible = false;
			this.pickUpPanel.SetVisbale();
			this.pickUpPanel.CanPickBox = null;
		}
	}
	private static void DestroyBox(long key)
	{
		ResourceBoxManager.m_destroyList.Add(key);
	}
	/// <summary>
	/// Keys not in the list are ignored, so a key queued twice, or one already cleared on scene
	/// exit, does nothing.
	/// </summary>
	private static void DestroyBoxInteral(long key)
	{
		ResourceBoxManager.m_tempResourceBox.Key = key;
		int index = ResourceBoxManager.m_resourceBoxList.BinarySearch(ResourceBoxManager.m_tempResourceBox);
		if (index < 0)
		{
			return;
		}
		ResourceBoxManager.ResourceBox resourceBox = ResourceBoxManager.m_resourceBoxList[index];
		ResourceBoxManager.m_resourceBoxList.RemoveAt(index);
		if (resourceBox.effectObj != null)
		{
			resourceBox.effectObj.Stop();
			resourceBox.effectObj = null;
		}
	}
	private static void UpdateDestroyList()
	{
		for (int i = 0; i < ResourceBoxManager.m_destroyList.Count; i++)
		{
			long key = ResourceBoxManager.m_destroyList[i];
			ResourceBoxManager.DestroyBoxInteral(key);
		}
		ResourceBoxManager.m_destroyList.Clear();
	}
	/// <summary>
	/// Effects are stopped with StopImmediate rather than Stop. The destroy queue is not cleared,
	/// and its keys later find nothing.
	/// </summary>
	private static void DestroyAllResourcesBox()
	{
		for (int i = 0; i < ResourceBoxManager.m_resourceBoxList.Count; i++)
		{
			ResourceBoxManager.ResourceBox resourceBox = ResourceBoxManager.m_resourceBoxList[i];
			if (resourceBox.effectObj != null)
			{
				EffectManager.StopImmediate(ref resourceBox.effectObj);
			}
		}
		ResourceBoxManager.m_resourceBoxList.Clear();
	}
}
