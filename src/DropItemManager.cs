/*
 * Tracks ground drops that the server announces, keeping them in one static list sorted by key so
 * lookups can binary search with a reused probe item. Server messages add drops, queue their
 * removal or open them to everyone, and leaving a scene clears all of them with their effects and
 * labels. Each frame, Update applies queued removals, ages lifetimes, requests pickup of items in
 * range or near expiry, and asks to give up the player's own items once far away. Removals go
 * through a queue, so items leave the list only at the start of Update and not inside the loops
 * that scan it.
 */
using System.Collections.Generic;
using UnityEngine;

// 拾取物managaer
public class DropItemManager : ManagerTemplate<DropItemManager>
{
	public const float PICKUP_DISTANCE = 4f;	// 开始吸收的距离

    /// <summary>
    /// Compared by key alone, which is what lets BinarySearch find and place items; the list order
    /// must match this comparison.
    /// </summary>
    public class DroppedItem : System.IComparable<DroppedItem>
    {
        public  long key;			// key
        public int itemConfigID;	// 物品ID	
        public long owner;			// 拥有者
        public EffectObject effectObj;	// 特效
        public EffectObject effectObj2;	// 特效2
        public Vector3 position;	// 位置
        public float lifetime;		// 剩余时间
        public bool autoPickup;     //是否开启自动拾取

        public float pickupRange;    //自动拾取的范围
		// 表示拾取模式
        public E_DROP_OWNER_MODE pickupMode;
        
        int System.IComparable<DroppedItem>.CompareTo(DroppedItem other)
        {
            return key.CompareTo(other.key);
        }
    }

    /// <summary>
    /// Only its key is ever set; it is the search probe passed to BinarySearch, shared by DropItem
    /// and DestroyItemInternal.
    /// </summary>
    private static DroppedItem m_tempDroppedItem = new DroppedItem();   // 优化尝试：在内存中只保存一个tempItem，并且在使用的时候明确其用途（减少使用的目的？）
    private static List<DroppedItem> m_droppedItemList = new List<DroppedItem>();
    /// <summary>
    /// Keys waiting for removal; a key may appear more than once or already be gone from the list,
    /// and DestroyItemInternal ignores both cases.
    /// </summary>
    private static List<long> m_destroyList = new List<long>();

    private static DroppedItemPanel m_panel;

	private float GiveUPDistance = 10f;
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.MainUIReady, OnMainUIReady);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PICKUP_ITEM_LIST, OnServerDropItems);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_DEL_PICKUP_ITEM_, OnServerDeleteDroppedItems);

		NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GIVEUP_PICKUP_ITEM, OnServerGiveUpDroppedItems);
		// The 10 above applies only until this runs; the config value is read as an integer
		// distance.
		GiveUPDistance = GameConvert.IntConvert(ConfigManager.Get<GlobalCfgLoader>().GetValue("PickupRange","distance"), 10);//获取物理距离
    }

    private void OnMainUIReady(GameEventTypes eventType, params object[] args)
    {
        m_panel = PanelManager.GetPanel<DroppedItemPanel>("DroppedItemPanel");
    }

    protected void OnServerDropItems(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Each record is eight fields read in fixed order (key, auto flag, config ID, owner, x, y,
        // z, mode), and records repeat until the buffer is consumed.
        while (varList.Position < varList.Length)
        {
            long key = varList.ReadNextInt64();
            int autoPickup = varList.ReadNextInt32();       //大于0自动拾取
            int itemConfigID = varList.ReadNextInt32();
            long owner = varList.ReadNextInt64();
            float px = varList.ReadNextFloat();
            float py = varList.ReadNextFloat();
            float pz = varList.ReadNextFloat();
            int mode = varList.ReadNextInt32();  // 拾取模式
            Vector3 position = new Vector3(px, py, pz);
            DropItem(key, owner, position, itemConfigID, autoPickup > 0, mode);
        }
    }

	/// <summary>
	/// 有位置变化的放弃掉落物
	/// </summary>
	void OnServerGiveUpDroppedItems( SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList )
	{
		long key = varList.ReadNextInt64();
		for( int i=0; i<m_droppedItemList.Count; ++i )
		{
			if( m_droppedItemList[i].key == key )	// 如果包中有这个key，表示该物品已经可拾取了。
			{
				// Owner 0 makes CanPickUP return true at once, and CheckGiveUPDrop then skips the
				// item because the owner no longer matches the player's ID.
				m_droppedItemList[i].owner = 0;		// 拾取模式变为：All
				m_droppedItemList[i].pickupMode = E_DROP_OWNER_MODE.E_DROP_OWNER_MODE_ALL;		// 拾取模式变为：All
			}
		}
	}

    protected void OnServerDeleteDroppedItems(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long key = varList.ReadNextInt64();
        // Only queued; the item is removed at the start of the next Update.
        DestroyItem(key);
    }

    private static void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
    }

    private static void OnExitScene(GameEventTypes eventType, params object[] args)
    {
        DestroyAllDroppedItems();
    }

    public static void DropItem(long key, long owner, Vector3 position, int itemConfigID, bool autoPickup, int pickupMode)
    {
        try
        {
            // Any exception from these lookups or casts is caught below and logged, and the drop
            // is skipped.
            int effectID = (int)EntityDefaultPropManager.GetDefaultProperty(itemConfigID, "DropEffectID");      //地面特效
            int effectID2 = (int)EntityDefaultPropManager.GetDefaultProperty(itemConfigID, "DropEffectID2");    //上空特效
            float pickupRange = (float)EntityDefaultPropManager.GetDefaultProperty(itemConfigID, "PickupRange");    //自动拾取范围
            int lifeTime = (int)EntityDefaultPropManager.GetDefaultProperty(itemConfigID, "LifeTime");    //存在时间（毫秒）
            // Config lifetime is in milliseconds: 30000 becomes 30 seconds.
            float lifetime = lifeTime / 1000f;
			E_DROP_OWNER_MODE mode = (E_DROP_OWNER_MODE)pickupMode;		// 拾取模式
            DropItem(key, owner, position, lifetime, effectID, effectID2, itemConfigID, autoPickup, pickupRange, mode);
        }
        catch (System.Exception ex)
        {
            Debug.LogErrorFormat("Failed to drop item {0}.{1}", itemConfigID, ex.Message);
        }
    }

	/// <summary>
	/// 掉落物的产生。
	/// </summary>
    public static void DropItem(long key, long owner, Vector3 position, float lifetime, int effectID, int effectID2, int itemConfigID, bool autoPickup, float pickupRange, E_DROP_OWNER_MODE mode)
    {
        // In a scene that IsFBScene accepts, an owned drop passes only when its owner equals the
        // main player's RGuid; unowned drops (owner 0) pass this check.
        if (MonoBehaviourSingleton<SceneDataManager>.Instance.IsFBScene(NetObjectManager.Scene) && owner != 0)
        {
            if (!NetObjectManager.MainPlayer.GetProperty<long>("RGuid").Equals(owner))  //只处理主角的
            {
                return;
            }
        }

		int index = -1; 														// tempItem 的索引
        m_tempDroppedItem.key = key;
        // A hit means the key is already tracked, so the new drop is ignored. A miss returns the
        // bitwise complement of the insertion point: with keys 3, 7, 9 and new key 8 it returns
        // -3, and ~(-3) = 2 places 8 between 7 and 9.
        index = m_droppedItemList.BinarySearch(m_tempDroppedItem);
        if (index >= 0)
        {
            Debug.LogWarning("Duplicated key in DropItemManager");
            return;
        }

        // The sampled result replaces position, so the effects, the label and the stored item all
        // use it.
        PathFindingManager.SamplePosition(position, out position, 3f);
        DroppedItem temp = new DroppedItem();
        temp.key = key;
        temp.itemConfigID = itemConfigID;
        temp.owner = owner;
        temp.position = position;
        temp.lifetime = lifetime;
		temp.pickupMode = mode;

        if (effectID > 0)
        {
            temp.effectObj = EffectManager.Play(effectID, position);//掉落物地面特效
        }

        if (effectID2 > 0)
        {
            temp.effectObj2 = EffectManager.Play(effectID2, position);//掉落物上空特效
        }
        temp.autoPickup = autoPickup;

        temp.pickupRange = pickupRange;

        if (m_panel != null)
        {
            m_panel.AddLabel(key, position, GameItemUtil.GetItemName(itemConfigID));    //掉落物上的小字显示
        }

        // ~index 为index的相反数 - 1
        m_droppedItemList.Insert(~index, temp);

    }

    private static void DestroyItem(long key)
    {
        m_destroyList.Add(key);
    }

    private static void DestroyItemInternal(long key)
    {
        m_tempDroppedItem.key = key;
        int index = m_droppedItemList.BinarySearch(m_tempDroppedItem);

        // A missing key returns quietly, so removing the same key twice, once from timeout and
        // once from the server, does nothing the second time.
        if (index < 0)
            return;

        DroppedItem temp = m_droppedItemList[index];

        // Taken out of the list before its effects and label are stopped; single removals use
        // Stop, while DestroyAllDroppedItems uses StopImmediate.
        m_droppedItemList.RemoveAt(index);

        if (temp.effectObj != null)
        {
            temp.effectObj.Stop();
            temp.effectObj = null;
        }

        if (temp.effectObj2 != null)
        {
            temp.effectObj2.Stop();
            temp.effectObj2 = null;
        }

        if (m_panel != null)
        {
            m_panel.RemoveLabel(temp.key);          //销毁掉落物上的小字显示
        }
    }

    static void UpdateDestroyList()
    {
        for (int i = 0; i < m_destroyList.Count; ++i)
        {
            DestroyItemInternal(m_destroyList[i]);
        }
        // Cleared only after every queued key is handled, since DestroyItemInternal never touches
        // this list.
        m_destroyList.Clear();
    }

    private static void DestroyAllDroppedItems()
    {
        for (int i = 0; i < m_droppedItemList.Count; i++)
        {
            DroppedItem temp = m_droppedItemList[i];
            if (temp.effectObj != null)
            {
                EffectManager.StopImmediate(ref temp.effectObj);
            }
            if (temp.effectObj2 != null)
            {
                EffectManager.StopImmediate(ref temp.effectObj2);
            }
        }
        // Pending keys in m_destroyList are left in place; they will find nothing and be ignored.
        m_droppedItemList.Clear();

        if (m_panel != null)
        {
            m_panel.ClearLabels();
        }
    }

    public void Update()
    {
        // Queued removals run first, so removed items are neither aged nor requested again in the
        // same frame.
        UpdateDestroyList();
        ClearTimeout();
        CheckPickup();
		CheckGiveUPDrop(); // 检查放弃掉落
    }

    private void ClearTimeout()
    {
        for (int i = 0; i < m_droppedItemList.Count; ++i )
        {
            DroppedItem temp = m_droppedItemList[i];

            // DroppedItem is a class, so this changes the stored item.
            temp.lifetime -= Time.deltaTime;

            // Expired items are only queued. This check comes first, so an expired auto item sends
            // no request.
            if ( temp.lifetime < 0 )
            {
                DestroyItem( temp.key );
            }
            else if (temp.autoPickup == true && temp.lifetime < 6f)	// 自动拾取的物品，剩余时间小于一定值，开始拾取
            {
                // Reached for auto items with under 6 s left, for example after 24 s of a 30 s
                // life. A request is sent every frame until the server's delete arrives, or the
                // notice is shown instead when CanPickUP refuses.
                if (!CanPickUP(temp))
                {
                    this.NotifyOwnerWrong();
                    continue;
                }

                PickupItem(temp.key);
            }
        }
    }

	// 放弃掉落
	private void CheckGiveUPDrop()
	{
		PlayerEntity player = EntityManager.MainPlayer;
		if ( player == null )
			return;

		Vector3 ppos = player.Position;
		for( int i=0; i<m_droppedItemList.Count; ++i )
		{
			DroppedItem temp = m_droppedItemList[i];
			if (temp.autoPickup)	//自动拾取的道具不需要检查
				continue;
			if (temp.owner != player.ID)	//这个道具不是自己的
				continue;

			// Uses full 3D distance, unlike CheckPickup. The request repeats each frame until the
			// server's give-up message sets the owner to 0, after which the owner check above
			// skips the item.
			float distance = Vector3.Distance(ppos,temp.position);
			if( distance > GiveUPDistance)
			{
				// 发放弃掉落给服务器
				GiveUPItem(temp.key);
			}
		}
	}

    private void CheckPickup()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        if (player == null)
            return;

        Vector3 ppos = player.Position;
        for (int i = 0; i < m_droppedItemList.Count; ++i)
        {
            DroppedItem temp = m_droppedItemList[i];

            Vector3 diff = temp.position - ppos;
            // Height is ignored; only horizontal distance counts.
            diff.y = 0;

            float sqrDist = diff.sqrMagnitude;

            // Squared values avoid a square root: with range 2, an item 1 away on x and 1.5 on z
            // gives 3.25, which is within 4.
            if (sqrDist > temp.pickupRange * temp.pickupRange)
            {
                continue;
            }

            if (!CanPickUP(temp))
            {
                NotifyOwnerWrong();
                continue;
            }

            PickupItem(temp.key);
        }
    }

	private bool CanPickUP(DroppedItem droppedItem)
	{
		PlayerEntity player = EntityManager.MainPlayer;
		if( player == null )
			return false;
		// Owner 0 or below means unowned, so any player may take it.
		if( droppedItem.owner <= 0)
			return true;

		switch( droppedItem.pickupMode )
		{
			case E_DROP_OWNER_MODE.E_DROP_OWNER_MODE_ALL:
				// 没有限制，可以拾取
				return true;
			
			case E_DROP_OWNER_MODE.E_DROP_OWNER_MODE_DAMAGE:
				// The owner may match either the player's ID or the player's TeamID property.
				if(droppedItem.owner != player.ID && droppedItem.owner != player.NetObject.GetProperty<int>("TeamID"))
				return false;
				break;
			case E_DROP_OWNER_MODE.E_DROP_OWNER_MODE_KILL:
			{
				
				// KILL compares against the NetObject ID, while DAMAGE uses player.ID.
				return player.NetObject.ID == droppedItem.owner;	// 只有杀者可以拾取
			}
		}
		// Reached for DAMAGE when the owner matches, and for any mode not listed above.
		return true;
	}

    private void PickupItem(long key)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_PICKUP_DROP_ITEM, key);
    }

	private void GiveUPItem(long key)
	{
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GIVEUP_PICKUP_DROP_ITEM,key);
	}
    private void NotifyOwnerWrong()
    {
        GameItemUtil.ShowSystemMessageByLanguage(GameItemUtil.GetLanguage("You can not pick up this item"));
    }

    /// <summary>
    /// Returns the first qualifying item in key order within radius, not the nearest, or null when
    /// none qualifies. CanPickUP checks the main player, while the distance and the offline record
    /// use owner.
    /// </summary>
    public DroppedItem FindNearbyDropItem(BaseEntity owner, float radius = 5.0f)
    {
        if (m_droppedItemList.Count <= 0)
            return null;

        for (int i = 0; i < m_droppedItemList.Count; i++)
        {
            DroppedItem item = m_droppedItemList[i];
            if (item == null)
                continue;

            if (!CanPickUP(item))
            {
                continue;
            }

            if (!CheckAutoPickup(owner, item))
            {
                continue;
            }

            if (Vector3.Distance(item.position, owner.transform.position) <= radius)
            {
                return item;
            }
        }

        return null;
    }

    private static bool CheckAutoPickup(BaseEntity owner, DroppedItem tempItem)
    {
        // Equipment configs are checked first, and an item found in neither table is allowed.
        // Necklaces map to record type 4; other equipment maps to 0 when Color is 1 or less and to
        // 1 otherwise.
        EquipMainCfg tempEquipMainCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(tempItem.itemConfigID);
        if (tempEquipMainCfg != null)
        {
            //项链
            if (tempEquipMainCfg.EquipType == "Necklace")
            {
                return CheckOfflinePickupRec(owner.NetObject, 4);
            }
            else //非项链，可穿戴的装备
            {
                if (tempEquipMainCfg.Color <= 1)
                {
                    return CheckOfflinePickupRec(owner.NetObject, 0);
                }
                else
                {
                    return CheckOfflinePickupRec(owner.NetObject, 1);
                }
            }
        }
        else
        {
            ItemMainCfg tempItemMainCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(tempItem.itemConfigID);
            if (tempItemMainCfg != null)
            {
                // These item types map to record type 3, type 2081 maps to 5, and all other items
                // map to 6.
                if (tempItemMainCfg.Type == (int)ItemMainType.Electuary || tempItemMainCfg.Type == 2041 || tempItemMainCfg.Type == (int)ItemMainType.FoodRecipe) //药剂
                {
                    return CheckOfflinePickupRec(owner.NetObject, 3);
                }
                else if (tempItemMainCfg.Type == 2081) //金币
                {
                    return CheckOfflinePickupRec(owner.NetObject, 5);
                }
                else //道具
                {
                    return CheckOfflinePickupRec(owner.NetObject, 6);
                }
            }

            return true;
        }
    }

    /// <summary>
    /// The first row whose column 0 equals type decides: column 1 equal to 1 allows, and anything
    /// else refuses. With no matching row the item is allowed. The same row list is reused for
    /// every row read.
    /// </summary>
    private static bool CheckOfflinePickupRec(NetObject netObject, int type)
    {
        int recordRowNum = netObject.GetRecordRowNum("offline_pickup_rec");
        List<object> rowVals = new List<object>();
        for (int i = 0; i < recordRowNum; i++)
        {
            if (netObject.GetRecordRow("offline_pickup_rec", i, ref rowVals))
            {
                int tempType = GameConvert.IntConvert(rowVals[0]);
                if (tempType == type)
                {
                    return GameConvert.IntConvert(rowVals[1]) == 1;   //1：自动拾取，0：不进行自动拾取
                }
            }
        }

        return true;
    }
}
