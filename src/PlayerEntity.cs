/*
 * Builds and maintains a networked player character on top of BaseEntity. It loads the skeleton,
 * skin and animator controller from asset bundles, then attaches cosmetic extras: body and skill
 * effects, a wing, shown weapons, and mount and pet entities. It keeps all of these in step with
 * the net object's properties and records. OnPropertyChange and the record-change callbacks route
 * server updates to the matching rebuild method, while OnUpdate ticks the fight-state timeout,
 * automatic potion use, the mount hand-off and the running smart script every frame. ChangeSkin
 * works on playerSkeleton, which only exists after OnSetupAvatar has instantiated it.
 * SkinnedMeshData is the asset shape ChangeSkin reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// 人物实体类
/// </summary>
[Hotfix]
public class PlayerEntity : BaseEntity
{
    #region 人身上Buff表现效果
    /// <summary>
    /// Last effect list applied by RefreshBodyEffects; a repeat call with the same string returns
    /// early, so running effects are not restarted.
    /// </summary>
    private string lastBodyEffectString;
    /// <summary>
    /// Five slots, so at most five body effects run at once; ids past the fifth in the list are
    /// dropped.
    /// </summary>
    private EffectObject[] bodyEffectObjs = new EffectObject[5];
    /// <summary>
    /// Maps a pet id to its model config in CreatePetEntity.
    /// </summary>
    private CommonModelCfgLoader m_commonModelCfgLoader = ConfigManager.Get<CommonModelCfgLoader>();

    /// <summary>
    /// Replaces the body effects with those named in effectString, a comma-separated list of effect
    /// ids each played on AvatarRoot. For example "12,34" stops every slot and then fills slots 0
    /// and 1. A null or empty string stops the effects and returns before lastBodyEffectString is
    /// updated.
    /// </summary>
    public void RefreshBodyEffects(string effectString)
    {
        if (effectString == lastBodyEffectString)
        {
            return;
        }

        for (int i = 0; i < bodyEffectObjs.Length; i++)
        {
            if (bodyEffectObjs[i] != null)
            {
                // Every slot is stopped first, so old effects do not linger when the new list is
                // shorter than the previous one.
                EffectManager.StopImmediate(ref bodyEffectObjs[i]);
            }
        }
        if (string.IsNullOrEmpty(effectString)) return;
        string[] strings = effectString.Split(',');

        // Bounded by both lengths, so a list of more than five ids cannot run past the slot array.
        for (int i = 0; i < strings.Length && i < bodyEffectObjs.Length; ++i)
        {
            // int.Parse throws on a non-numeric entry; lastBodyEffectString then stays unchanged
            // while slots filled earlier in this loop keep playing.
            int id = int.Parse(strings[i]);
            bodyEffectObjs[i] = EffectManager.Play(id, AvatarRoot, EffectRuntimeQuality.High);
        }

        // Recorded only after the whole list has been played, so the comparison at the top matches
        // the effects actually started.
        lastBodyEffectString = effectString;
    }
    #endregion

    #region 坐骑

    /// <summary>
    /// Static, so one mount config loader serves every player.
    /// </summary>
    private static MountAttributeCfgLoader s_mountCfgLoader = ConfigManager.Get<MountAttributeCfgLoader>();

    /// <summary>
    /// Set by CreateMount and cleared by DestroyMount; while it is non-null, CameraAimPosition aims
    /// at it and shadow setup refreshes it.
    /// </summary>
    private MountEntity mountEntity;
    /// <summary>
    /// Raised when a mount is created or destroyed; UpdateMovementMode checks it every frame and
    /// clears it only after switching into Mount mode.
    /// </summary>
    private bool mountStateDirty;
    /// <summary>
    /// Effect started on the mount's transform when the player switches into Mount mode.
    /// </summary>
    private EffectObject mountEffectObject;

    public MountEntity GetMountEntity()
    {
        return mountEntity;
    }

    /// <summary>
    /// Spawns a client-side mount from a mount config id and binds it to this player. Ids of zero
    /// or below and ids with no config are ignored. When the entity factory returns nothing or a
    /// non-MountEntity, it logs and returns without raising mountStateDirty, so no mode switch
    /// follows.
    /// </summary>
    private void CreateMount(int mountID)
    {
        if (mountID <= 0)
        {
            return;
        }

        MountAttributeCfg mountCfg = s_mountCfgLoader.GetConfig(mountID);

        if (mountCfg == null)
        {
            return;
        }

        // The object is built from the config's own ID, which UpdateMovementMode later reads back
        // through NetObject.ConfigID to find the mount effect.
        NetObject mountNetObject = NetObjectManager.CreateClientObject(mountCfg.ID);
        BaseEntity mountBaseEntity = EntityManager.CreateEntityFromNetObject(mountNetObject);

        if (mountBaseEntity == null)
        {
            Debug.LogFormat("Failed to create MountEntity {0}", mountID);
            return;
        }

        mountEntity = mountBaseEntity as MountEntity;

        if (mountEntity == null)
        {
            Debug.LogFormat("Failed to create MountEntity {0}", mountID);
            return;
        }

        // The mount starts at the rider's position and facing; until it is Ready,
        // UpdateMovementMode keeps copying the player's position onto it.
        mountEntity.SetPosition(this.Position);
        mountEntity.SetOrient(this.Orient, true);
        mountEntity.EnableNavmeshSnapping();
        mountEntity.Owner = this;

        // The switch into Mount mode is left to UpdateMovementMode, because the new mount entity
        // may not be Ready yet.
        mountStateDirty = true;
    }

    /// <summary>
    /// Removes the mount, puts the player back into Run mode and stops the mount effect. It does
    /// nothing when there is no mount, so OnPropertyChange and OnRemove call it without checking
    /// first.
    /// </summary>
    private void DestroyMount()
    {
        if (mountEntity == null)
        {
            return;
        }

        mountEntity.Remove();

        // Mount mode is disabled before switching to Run, so the player is not left able to enter
        // a mode whose mount entity is gone.
        DisableMovementMode(MovementMode.Mount);
        SetMovementMode(MovementMode.Run);

        mountEntity = null;
        // With mountEntity now null, UpdateMovementMode does no work, but the flag stays raised
        // until a newly created mount is switched into.
        mountStateDirty = true;

        // The reference is kept after stopping; the next switch into Mount mode replaces it.
        if (mountEffectObject != null)
        {
            mountEffectObject.StopImmediate();
        }
    }

    /// <summary>
    /// Runs every frame from OnUpdate while a mount change is pending. Once the mount is Ready and
    /// the player is in Run mode, it enables and sets Mount mode, clears the flag, aligns the
    /// mount's facing and plays the configured mount effect. Until then it keeps the mount on the
    /// player's position. Footstep setup repeats on each pending frame in which the mount is Ready,
    /// including the frame of the switch.
    /// </summary>
    private void UpdateMovementMode()
    {
        if (!mountStateDirty)
        {
            return;
        }

        if (mountEntity != null)
        {
            // Requiring Run mode means a player who is rushing or under a server action keeps the
            // mount following until they are back in Run.
            if (mountEntity.Ready && CurMovementMode == MovementMode.Run)
            {
                EnableMovementMode(MovementMode.Mount);
                SetMovementMode(MovementMode.Mount);
                mountStateDirty = false;

                mountEntity.SetOrient(this.Orient, true);

                MountAttributeCfg cfg = s_mountCfgLoader.GetConfig(mountEntity.NetObject.ConfigID);

                if (cfg == null)
                {
                    return;
                }

                mountEffectObject = EffectManager.Play(cfg.MountEffect, mountEntity.transform, EffectRuntimeQuality.High);
            }
            else
            {
                mountEntity.SetPosition(this.Position);
            }

            if (mountEntity.Ready)
            {
                mountEntity.SetupFootStep();
            }
        }
    }
    #endregion

    /// <summary>
    /// The cute pet currently following this player, or null.
    /// </summary>
    private PetEntity petEntity;

    public PetEntity GetPetEntity()
    {
        return petEntity;
    }

    /// <summary>
    /// Replaces the current pet with a client-side PetEntity built from the common model config for
    /// petId. Ids of zero or below return first and leave any existing pet in place. An id without
    /// a config removes the existing pet and creates none.
    /// </summary>
    private void CreatePetEntity(int petId)
    {
        if (petId <= 0)
        {
            return;
        }
        DestroyPetEntity();
        CommonModelCfg cfg = m_commonModelCfgLoader.GetConfig(petId);
        if (cfg == null)
        {
            return;
        }

        NetObject petNetObject = NetObjectManager.CreateClientObject(cfg.ID);
        // Set on the net object before CreateEntityFromNetObject runs, so the property is already
        // present when the entity is built from it.
        petNetObject.SetProperty("PetMovement", true);
        BaseEntity petBaseEntity = EntityManager.CreateEntityFromNetObject(petNetObject);

        if (petBaseEntity == null)
        {
            Debug.LogFormat("Failed to create MountEntity {0}", petId);
            return;
        }

        petEntity = petBaseEntity as PetEntity;

        if (petEntity == null)
        {
            Debug.LogFormat("Failed to create petEntity {0}", petId);
            return;
        }

        petEntity.SetPosition(this.Position);
        petEntity.SetOrient(this.Orient, true);
        petEntity.Owner = this;
    }
    /// <summary>
    /// Removes the pet; does nothing when there is none.
    /// </summary>
    private void DestroyPetEntity()
    {
        if (petEntity == null)
        {
            return;
        }

        petEntity.Remove();
        petEntity = null;
    }

    #region HP/MP 使用药物更新

    /// <summary>
    /// Seconds between automatic HP potion attempts; InitBlanceHP replaces it with the global
    /// config value, falling back to 5.
    /// </summary>
    float intervalHPTime = 5.0f;
    float intervalMPTime = 5.0f;
    /// <summary>
    /// Time.time of the last HP attempt; starting at 0 allows the first attempt once more than one
    /// interval has passed since startup.
    /// </summary>
    float useHPItemTime = 0.0f;
    float useMPItemTime = 0.0f;
    /// <summary>
    /// Set only by InitBlanceHP, which OnReady calls for the main player alone, so it stays false
    /// on every other player; UpdateHP and UpdateVisible branch on it.
    /// </summary>
    bool isMainPlayer = false;
    /// <summary>
    /// Bag view that SearchItem scans and UseItem names in its message.
    /// </summary>
    int viewDef = (int)ItemBagType.Package;
    /// <summary>
    /// Records whether this is the main player and reads the HP and MP check intervals from global
    /// config, using 5 when the value cannot be converted.
    /// </summary>
    void InitBlanceHP()
    {
        isMainPlayer = EntityManager.IsMainPlayer(this);
        intervalHPTime = GameConvert.IntConvert(ConfigManager.Get<GlobalCfgLoader>().GetValue("BalanceHP", "Interval"), 5);
        intervalMPTime = GameConvert.IntConvert(ConfigManager.Get<GlobalCfgLoader>().GetValue("BalanceMP", "Interval"), 5);
    }
    /// <summary>
    /// For the living main player, compares HPRatio with OffLineHP and MPRatio with OffLineMP, each
    /// at most once per its own interval. When a ratio is below its threshold, it uses the best
    /// matching potion in the bag or, if there is none, calls BuyItem. For example, with a 5 s
    /// interval, HPRatio 30 and OffLineHP 50 trigger an attempt, and the next HP attempt can follow
    /// only more than 5 s later.
    /// </summary>
    void UpdateHP()
    {
        if (isMainPlayer == false)
            return;
        // Dead is read as a byte; a value of 1 skips both checks.
        int dead = this.netObject.GetProperty<byte>("Dead", 0);
        if (dead == 1)
            return;
        if (Time.time - useHPItemTime > intervalHPTime)
        {
            int hpRatio = this.netObject.GetProperty<int>("HPRatio", 0);
            int offHP = this.netObject.GetProperty<int>("OffLineHP", 0);
            if (hpRatio < offHP)
            {
                // The timer restarts on the attempt itself, whether an item is used, bought or
                // neither, so a missing item does not trigger a request every frame.
                useHPItemTime = Time.time;
                int index = SearchItem(2041);
                if (index >= 0)
                {
                    UseItem(viewDef, index);
                }
                else
                {
                    BuyItem(2041);
                }
            }
        }
        if (Time.time - useMPItemTime > intervalMPTime)
        {
            int mpRatio = this.netObject.GetProperty<int>("MPRatio", 0);
            int offMP = this.netObject.GetProperty<int>("OffLineMP", 0);
            if (mpRatio < offMP)
            {
                useMPItemTime = Time.time;
                int index = SearchItem(2042);
                if (index >= 0)
                {
                    UseItem(viewDef, index);
                }
                else
                {
                    BuyItem(2042);
                }
            }
        }
    }
    /// <summary>
    /// Scans bag slots 1 to Capacity inclusive for items whose main config Type equals type. It
    /// returns the slot with the highest Color, or -1 when the view is missing or nothing matches.
    /// Only a strictly greater Color replaces the current pick, so on a tie the lowest slot wins.
    /// For example, Color 2 in slot 4 and Color 3 in slot 7 gives 7.
    /// </summary>
    int SearchItem(int type)
    {
        NetView packageView = NetObjectManager.GetView(viewDef);
        if (packageView == null)
            return -1;
        ItemMainCfg findCfg = null;
        int findIndex = -1;
        // Slots are 1-based here, and the same index is sent by UseItem.
        for (int i = 1; i <= packageView.Capacity; i++)
        {
            NetObject item = packageView.GetViewObject(i);
            if(item == null)
                continue;
            int configId = item.ConfigID;
            ItemMainCfg cfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(configId);
            if (cfg == null)
                continue;
            if (cfg.Type == type)
            {
                if (findCfg == null || cfg.Color > findCfg.Color)
                {
                    findIndex = i;
                    findCfg = cfg;
                }
            }
        }
        return findIndex;
    }
    /// <summary>
    /// Asks the server to use the item at the given view and slot; the result arrives through later
    /// property changes, not a return value.
    /// </summary>
    void UseItem(int viewID, int index)
    {
         NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM, new object[] { viewID, index });
    }
    /// <summary>
    /// Gets an item config of this type from the item loader using the player's Level. Unless
    /// OffLineAutoBuy is 1, it raises OpenDrug with that config and stops. Otherwise it looks up
    /// the item's store entry and sends a buy request with that entry's ID and Number. It does
    /// nothing when either lookup fails.
    /// </summary>
    void BuyItem(int type)
    {
        int buy = this.netObject.GetProperty<int>("OffLineAutoBuy", 0);
        int lv = this.netObject.GetProperty<int>("Level", 0);
        ItemMainCfg itemCfg = ConfigManager.Get<ItemMainCfgLoader>().FindItemByTypeMaxLevel(type, lv);
        if (itemCfg == null)
            return;
        if (buy != 1)
        {
            GameEventManager.RaiseEvent(GameEventTypes.OpenDrug, itemCfg);
            return;
        }
        //如果勾选了自动购买的话，那就直接购买
        BackShopCfg BackShopCfg=ConfigManager.Get<BackShopCfgLoader>().GetStoreID(itemCfg.ID);
        if(BackShopCfg==null)
            return;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SUISHEN_STORE_BUY, new object[] { BackShopCfg.ID, BackShopCfg.Number });
    }
    #endregion

    #region 战斗状态
    /// <summary>
    /// Seconds after the last skill start before fight state ends.
    /// </summary>
    private const float CHANGE_FIGHT_STATE_TIME = 5;
    private bool isFightState = false;
    /// <summary>
    /// 进入战斗状态
    /// </summary>
    public bool IsFighting
    {
        get
        {
            return isFightState;
        }
    }

    /// <summary>
    /// Set when a skill starts, not when it ends, so each new skill pushes the fight-state timeout
    /// back.
    /// </summary>
    private float endSkillTime;
    
    protected override void _OnStartSkill()
    {
        base._OnStartSkill();
        SetFightState(true);
        endSkillTime = Time.time;
    }
    protected override void _OnEndSkill()
    {
        base._OnEndSkill();
    }
    /// <summary>
    /// Called every frame from OnUpdate. It leaves fight state once more than
    /// CHANGE_FIGHT_STATE_TIME seconds have passed since the last skill start; a skill at t=10
    /// keeps the player fighting until t passes 15.
    /// </summary>
    private void OnUpdateFightState()
    {
        if (isFightState && (Time.time - endSkillTime) > CHANGE_FIGHT_STATE_TIME)
        {
            SetFightState(false);
        }
    }
    /// <summary>
    /// Writes the flag and the animator's fight_state bool together, so the two never disagree.
    /// </summary>
    private void SetFightState(bool state)
    {
        isFightState = state;
        SetAnimationBool("fight_state", isFightState);
    }
    #endregion
    #region Skin

    private Color skillWeaponColor;

    /// <summary>
    /// Instantiated by OnSetupAvatar; ChangeSkin adds its SkinnedMeshRenderer here and resolves
    /// bones beneath it.
    /// </summary>
    private GameObject playerSkeleton;
    private SkinnedMeshRenderer skinnedMeshRenderer;

    private string lastSkinName;

    /// <summary>
    /// Rebuilds the skin from the SkinnedMeshData asset skin_&lt;skinName&gt; in
    /// models/skin_&lt;skinName&gt;.bundle. It replaces the SkinnedMeshRenderer component, maps
    /// each bone name to a transform under the skeleton, then assigns bones, materials and mesh and
    /// calls OnRendererChange. A repeat of the last name returns at once. Bones that cannot be
    /// found stay null in the array.
    /// </summary>
    public void ChangeSkin(string skinName)
    {
        if (skinName == lastSkinName)
        {
            return;
        }

        // Stored before loading, so the same name is skipped next time even if the load below
        // throws.
        lastSkinName = skinName;

        if (skinnedMeshRenderer == null)
        {
            skinnedMeshRenderer = playerSkeleton.AddComponent<SkinnedMeshRenderer>();
        }
        else
        {
            // DestroyImmediate removes the old renderer at once, because a GameObject holds only
            // one Renderer and AddComponent would otherwise have nothing to add to.
            GameObject.DestroyImmediate(skinnedMeshRenderer);
            skinnedMeshRenderer = playerSkeleton.AddComponent<SkinnedMeshRenderer>();
        }

        string skinBundleName = string.Format("models/skin_{0}.bundle", skinName);

        SkinnedMeshData meshData = AssetBundleManager.LoadAsset<SkinnedMeshData>(skinBundleName, "skin_" + skinName);

        Transform[] bones = new Transform[meshData.bones.Length];

        Transform rootBone = playerSkeleton.transform;

        for (int i = 0; i < meshData.bones.Length; i++)
        {
            string boneName = meshData.bones[i];

            // Transform.Find takes a path relative to rootBone, so nested bones must be stored as
            // slash-separated paths.
            bones[i] = rootBone.Find(boneName);

            if (bones[i] == null)
            {
                continue;
            }
        }

        // The array keeps the order of meshData.bones, which has to match the bone indices baked
        // into the mesh.
        skinnedMeshRenderer.bones = bones;
        skinnedMeshRenderer.sharedMaterials = meshData.materials;
        skinnedMeshRenderer.sharedMesh = meshData.mesh;
        OnRendererChange();
    }
    #endregion

    #region Smart
    /// <summary>
    /// The smart script running for this player, or null; RunningSmart stops any current one, so at
    /// most one runs at a time.
    /// </summary>
    SmartBase currentSmart;
    /// <summary>
    /// Reused across runs; RunningSmart clears its arguments and rebinds Owner on each start.
    /// </summary>
    private SmartArgs smartArgs;
    /// <summary>
    /// Stops any running smart, fetches the one configured for id, resets the shared arguments,
    /// calls OnEntry and then raises StartSmart. It returns false, with no smart running, when id
    /// has no entry.
    /// </summary>
    public bool RunningSmart(int id)
    {
        if (currentSmart != null)
            StopSmart();
        currentSmart = ConfigManager.Get<SmartCfgLoader>().GetSmart(id);
        if (currentSmart == null)
            return false;
        if (smartArgs == null)
            smartArgs = new SmartArgs();
        smartArgs.Owner = this;
        smartArgs.ClearArgs();
        currentSmart.OnEntry(smartArgs);
        GameEventManager.RaiseEvent(GameEventTypes.StartSmart, this);
        return true;
    }
    /// <summary>
    /// Raises StopSmart even when nothing is running, then lets the running smart finish through
    /// OnLevel and drops it.
    /// </summary>
    public void StopSmart()
    {
        GameEventManager.RaiseEvent(GameEventTypes.StopSmart, this);
        if (currentSmart != null)
            currentSmart.OnLevel(smartArgs);
        currentSmart = null;
    }
    public bool HasSmart()
    {
        return currentSmart != null;
    }
    /// <summary>
    /// Called every frame from OnUpdate; it advances the running smart by one OnExecute step.
    /// </summary>
    public void UpdateSmart()
    {
        if (currentSmart == null)
            return;
        currentSmart.OnExecute(smartArgs);
    }
    #endregion
    #region HPWarning//血量警报!
    EffectObject warningEffectObject;
    void UpdateHPWarning()
    {
    }
    /// <summary>
    /// Stops and drops the warning effect if one is playing; OnRemove calls it during teardown.
    /// </summary>
    void UnloadHPWarning()
    {
        if (warningEffectObject != null)
        {
            warningEffectObject.Stop();
            warningEffectObject = null;
        }
    }
    #endregion

    /// <summary>
    /// Created in OnReady only for the main player or a teammate of the main player; UpdateVisible
    /// tests other players against its viewPoints polygon.
    /// </summary>
    [HideInInspector]
    public FieldOfView FogFieldOfView;
    /// <summary>
    /// Created in OnReady for the main player only, so it stays null on other players.
    /// </summary>
    public FieldOfView AttackFieldOfView;
    public bool IsSelectEnemyAttack;

    /// <summary>
    /// 为了显示好看，显示隐藏的武器(通过装备lookface属性)
    /// </summary>
    #region  EquipWeapon UnneuipWeapon
    private List<WeaponItemBase> weapons = new List<WeaponItemBase>();
    /// <summary>
    /// Creates one WeaponItemBase for each index from WeaponIndex.min to max inclusive, then shows
    /// weapons from the current equip record. The record handlers index the list with weaponType -
    /// 1, so weapon type 1 maps to the first entry.
    /// </summary>
    public void InitWeapons()
    {
        weapons.Clear();
        for (int i = (int)WeaponIndex.min, e = (int)WeaponIndex.max; i <= e; i++)
        {
            weapons.Add(new WeaponItemBase(this, i));
        }

        // Registered before the full refresh, so later row changes are applied one at a time by
        // OnEquipInfoChange; UnequipWeapon removes it.
        netObject.RegisterRecordChange("equip_info_rec", OnEquipInfoChange);
        RefreshWeapons();
    }
    /// <summary>
    /// Applies one change of equip_info_rec to the shown weapons. An added or updated row refreshes
    /// the weapon for its type (column 0) with its lookface (column 1), marked active when the type
    /// equals ActiveWeapon. Clear hides every weapon, and RemoveRow hides the type read from the
    /// old row. For example, row {3, 1205} with ActiveWeapon 3 shows lookface 1205 on the third
    /// weapon as active. Types above the list count are ignored.
    /// </summary>
    void OnEquipInfoChange(NetObject netObj, string recordName,
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
            case NetObjectRecordChangeTypes.SetValue:
                {
                    int active = this.NetObject.GetProperty<int>("ActiveWeapon", 0);
                    List<object> row_value = new List<object>();
                    if (this.NetObject.GetRecordRow("equip_info_rec", row, ref row_value))
                    {
                        int weaponType = GameConvert.IntConvert(row_value[0], 0);
                        int lookface = GameConvert.IntConvert(row_value[1], 0);
                        if (weaponType > weapons.Count)
                        {
                            return;
                        }
                        WeaponItemBase item = weapons[weaponType - 1];
                        if (item == null)
                        {
                            Debug.LogError("weapon show error:" + weaponType);
                            return;
                        }
                        item.RefreshWeapon(lookface, active == weaponType);
                    }
                }
                break;
            case NetObjectRecordChangeTypes.Clear:
                for (int i = 0; i < weapons.Count; i++)
                {
                    weapons[i].RefreshWeapon(0, false);
                }
                break;
            case NetObjectRecordChangeTypes.RemoveRow:
                // For a removed row, oldValue carries that row's values, so its column 0 gives the
                // weapon type to hide.
                List<object> oldRow_value = (List<object>)oldValue;
                int oldWeaponType = GameConvert.IntConvert(oldRow_value[0], 0);
                if (oldWeaponType > weapons.Count)
                {
                    return;
                }
                WeaponItemBase itemBase = weapons[oldWeaponType - 1];
                itemBase.RefreshWeapon(0, false);
                break;
        }

    }

    /// <summary>
    /// Walks every row of equip_info_rec, refreshes the matching weapon, and finally sets the Free
    /// animation weapon type if none is active. In the scene whose ConfigID is 1, ET_EQUIPMENT_5
    /// counts as active regardless of ActiveWeapon, and OnPropertyChange skips ActiveWeapon
    /// refreshes there.
    /// </summary>
    private void RefreshWeapons()
    {
        int id = NetObjectManager.Scene.ConfigID;
        if (this.NetObject == null)
            return;
        int active = this.NetObject.GetProperty<int>("ActiveWeapon", 0);
        if (id == 1)
        {
            active = (int)EQUIP_TYPE.ET_EQUIPMENT_5;
        }
        int num = this.NetObject.GetRecordRowNum("equip_info_rec");
        // One list is reused for every row; GetRecordRow refills it through the ref argument.
        List<object> row_value = new List<object>();
        for (int i = 0; i < num; i++)
        {
            if (this.NetObject.GetRecordRow("equip_info_rec", i, ref row_value))
            {
                int weaponType = GameConvert.IntConvert(row_value[0], 0);
                int lookface = GameConvert.IntConvert(row_value[1], 0);
                if (weaponType > weapons.Count)
                {
                    continue;
                }
                WeaponItemBase item = weapons[weaponType - 1];
                if (item == null)
                {
                    Debug.LogError("weapon show error:" + weaponType);
                    continue;
                }
                item.RefreshWeapon(lookface, active == weaponType);
            }
        }
        CheckWeaponType();
    }

    /// <summary>
    /// Sets weapontype to Free only when no weapon is active; otherwise it leaves the animator
    /// value as it is.
    /// </summary>
    void CheckWeaponType()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].IsActive)
            {
                return;
            }
        }
        SetAnimationInt("weapontype", (int)WeaponType.Free);
    }

    /// <summary>
    /// Searches only the first active weapon and returns null when no weapon is active.
    /// </summary>
    Transform FindBindPointOnWeapon(string bpoint)
    {
        Transform bone = null;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].IsActive)
            {
                bone = weapons[i].Search(bpoint);
                break;
            }
        }
        return bone;
    }
    /// <summary>
    /// Unregisters the record listener before clearing the list, so no record change arrives for a
    /// weapon that no longer exists.
    /// </summary>
    void UnequipWeapon()
    {
        netObject.UnregisterRecordChange("equip_info_rec", OnEquipInfoChange);
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].UnequipWeapon();
        }
        weapons.Clear();
    }
    #endregion

    /// <summary>
    /// 为了换装粒子效果等功能
    /// </summary>
    #region  system facade
    protected override void ApplyOnRenderers(Func<Renderer, bool> applyFunc)
    {
        base.ApplyOnRenderers(applyFunc);
    }

    #endregion

    #region Wing
    /// <summary>
    /// The running wing effect, or null when no wing is shown.
    /// </summary>
    private EffectObject equippedWing;

    /// <summary>
    /// Always removes the current wing first, so at most one wing effect plays. A missing config,
    /// or a WingEffects of 0, leaves the player without a wing.
    /// </summary>
    public void EquipWing(int wingId)
    {
        UnequipWing();
        EquipMainCfg cfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(wingId);
        if (cfg == null)
        {
            return;
        }

        if (cfg.WingEffects != 0)
        {
            equippedWing = EffectManager.Play(cfg.WingEffects, transform, EffectRuntimeQuality.High);
        }
    }

    /// <summary>
    /// Stops the wing effect at once; does nothing when no wing is shown.
    /// </summary>
    public void UnequipWing()
    {
        if (equippedWing == null)
        {
            return;
        }

        EffectManager.StopImmediate(ref equippedWing);
    }
    #endregion

    /// <summary>
    /// Puts the player's objects on the "Player" layer.
    /// </summary>
    protected override void OnSetupLayer()
    {
        int playerLayer = LayerMask.NameToLayer("Player");
        SetLayer(playerLayer);
    }

    /// <summary>
    /// Coroutine that picks the skeleton: a BodyID with a RobotCfg uses its ModelName, otherwise
    /// the RoleKey config's ShowBone. With neither config it ends without an avatar. It loads
    /// &lt;name&gt;_skeleton from models/skeleton_&lt;name&gt;.bundle, instantiates it, applies the
    /// body skin and hands the instance to SetAvatar. Robot bodies also set the move sound and move
    /// effect.
    /// </summary>
    protected override IEnumerator OnSetupAvatar()
    {
        string resPath = null;
        string skeletonName = null;

        int robotBodyID = netObject.GetProperty<int>("BodyID", 0);

        RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(robotBodyID);

        if (robotCfg == null)
        {
            int roleKey = netObject.GetProperty<int>("RoleKey", 0);

            RoleKeyCfgLoader roleCfgLoader = ConfigManager.Get<RoleKeyCfgLoader>();
            RoleKeyCfg roleCfg = roleCfgLoader.GetConfig(roleKey);

            if (roleCfg == null)
            {
                yield break;
            }

            skeletonName = roleCfg.ShowBone;
            resPath = string.Format("models/skeleton_{0}.bundle", skeletonName);
        }
        else
        {
            skeletonName = robotCfg.ModelName;
            resPath = string.Format("models/skeleton_{0}.bundle", skeletonName);
        }

        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(resPath, skeletonName + "_skeleton", typeof(GameObject));
        AutoUnloadAsset(request);
        yield return request;
        if (request == null)
        {
            yield break;
        }
        GameObject prefab = request.GetAsset<GameObject>();
        playerSkeleton = UnityEngine.Object.Instantiate<GameObject>(prefab);
        // OnBodyChange calls ChangeSkin, which needs playerSkeleton, so it runs only after the
        // instance above exists.
        OnBodyChange();
        SetAvatar(playerSkeleton);

        if (robotCfg != null)
        {
            audioId = robotCfg.moveSound;
            moveEffectID = robotCfg.moveEffect;
        }
    }

    /// <summary>
    /// Coroutine that loads the animator controller named by the robot config for BodyID, or
    /// otherwise by the RoleKey config, from controllers/&lt;name&gt;.bundle, and hands it to
    /// SetAnimatorController.
    /// </summary>
    protected override IEnumerator OnSetupController()
    {
        string resPath = null;
        string controllerName = null;
        int robotBodyID = netObject.GetProperty<int>("BodyID", 0);

        RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(robotBodyID);

        if (robotCfg == null)
        {
            int roleKey = netObject.GetProperty<int>("RoleKey", 0);

            RoleKeyCfgLoader roleCfgLoader = ConfigManager.Get<RoleKeyCfgLoader>();
            RoleKeyCfg roleCfg = roleCfgLoader.GetConfig(roleKey);

            if (roleCfg != null)
            {
                string controler = roleCfg.Controller;
                resPath = string.Format("controllers/{0}.bundle", controler);
                controllerName = controler;
            }
        }
        else
        {
            string controler = robotCfg.Controller;
            resPath = string.Format("controllers/{0}.bundle", controler);
            controllerName = controler;
        }

        AMLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(resPath, controllerName, typeof(RuntimeAnimatorController));
        AutoUnloadAsset(request);
        yield return request;
        SetAnimatorController(request.GetAsset<RuntimeAnimatorController>());
    }

    /// <summary>
    /// Enables Run, Rush and ServerAction and starts in Run. Mount mode is enabled later by
    /// UpdateMovementMode. Only the main player gets a MovementObserver.
    /// </summary>
    protected override void OnSetupMovementMode()
    {
        EnableMovementMode(MovementMode.Run);
        EnableMovementMode(MovementMode.Rush);
        EnableMovementMode(MovementMode.ServerAction);
        SetMovementMode(MovementMode.Run);
        if (EntityManager.IsMainPlayer(this))
        {
            gameObject.AddComponent<MovementObserver>();
        }
    }
    /// <summary>
    /// Attaches everything that depends on current properties: footsteps, weapons, wing, mount and
    /// pet. For the main player it also sets the target search distance (unbounded when IsFBScene
    /// is true, otherwise AutoHangUp DetectScope), the attack cone, the camera controller and the
    /// potion intervals. The fog view comes last because it reads isMainPlayer, which InitBlanceHP
    /// has just set.
    /// </summary>
    protected override void OnReady()
    {
        base.OnReady();

        SetupFootStep();

        InitWeapons();

        // Setup wing
        int wing = netObject.GetProperty<int>("Wing", 0);

        if (wing > 0)
        {
            EquipWing(wing);
        }

        //触发一次显示
        UpdateHPWarning();
        // A mount is created only when both the state flag and the config id are positive.
        bool mountState = (netObject.GetProperty<int>("MountFacadeState", 0) > 0);
        int mountCfgId = netObject.GetProperty<int>("MountFacadeCfgId", 0);
        if (mountState && mountCfgId > 0)
        {
            CreateMount(mountCfgId);
        }
        int petId = netObject.GetProperty<int>("CutePet", 0);
        if (petId > 0)
        {
            CreatePetEntity(petId);
        }

        // Every player starts out of fight state, which also resets the animator's fight_state
        // bool.
        SetFightState(false);
        if (EntityManager.IsMainPlayer(this))
        {
            if (MonoBehaviourSingleton<SceneDataManager>.Instance.IsFBScene(NetObjectManager.Scene))
                selectTargetDistance = float.MaxValue;
            else
            {
                string str = ConfigManager.Get<GlobalCfgLoader>().GetValue("AutoHangUp", "DetectScope");
                selectTargetDistance = GameConvert.FloatConvert(str);
            }
            InitTarget();
            // The cone ahead of the player in which EntityManager picks the auto target.
            GlobalCfgLoader global = ConfigManager.Get<GlobalCfgLoader>();
            AttackFieldOfView = new GameObject("AttackFieldOfView").AddComponent<FieldOfView>();
            AttackFieldOfView.transform.SetParent(AvatarRoot, false);
            // Falls back to a 120 degree angle and a 10 unit radius when the config values cannot
            // be converted.
            AttackFieldOfView.viewAngle = GameConvert.FloatConvert(global.GetValue("AttackFieldOfView", "Angle"), 120f);
            AttackFieldOfView.viewRadius = GameConvert.FloatConvert(global.GetValue("AttackFieldOfView", "Radius"), 10f);
            AttackFieldOfView.meshResolution = 0.1f;
            AttackFieldOfView.StartFieldOfView(false);
            // The scene's main camera follows the main player and moves it from the joystick's axes.
            Camera mainCamera = Camera.main;
            // The controller is added only when the camera has none, so a second OnReady does not
            // stack another.
            if (mainCamera != null && mainCamera.GetComponent<FixedCamThirdPersonController>() == null)
                mainCamera.gameObject.AddComponent<FixedCamThirdPersonController>().SetControlTarget(this, mainCamera);
            InitBlanceHP();
        }
        // Read before the fog check below, which gives a fog view to teammates as well as the main
        // player.
        isTeamWithMainPlayer = EntityManager.IsTeamWithMainPlayer(this);
        if (FogFieldOfView == null)
        {
            if (isMainPlayer || isTeamWithMainPlayer)
                FogFieldOfView = MonoBehaviourSingleton<FogManager>.Instance.CreateFieldOfView(this);
        }
    }

    /// <summary>
    /// Falls back to the active weapon when the base lookup finds nothing or only AvatarRoot, so
    /// names that exist only on a weapon model resolve there.
    /// </summary>
    public override Transform FindBindPoint(string bpoint)
    {
        Transform bone = base.FindBindPoint(bpoint);
        if (bone == null || bone == AvatarRoot)
            bone = FindBindPointOnWeapon(bpoint);
        return bone;
    }

    /// <summary>
    /// 覆盖基类获取摄像机目标
    /// </summary>
    public override Vector3 CameraAimPosition
    {
        // While mounted the camera aims at the mount's position instead of the rider's.
        get
        {
            if (mountEntity != null)
            {
                return mountEntity.Position;
            }
            else
            {
                return base.CameraAimPosition;
            }
        }
    }

    #region Skill Effects
    /// <summary>
    /// One slot for each of the first three shortcut columns.
    /// </summary>
    EffectObject[] skillEffectObjects = new EffectObject[3];

    /// <summary>
    /// Stops the current effects, then for columns 0 to 2 of row 0 of ShortcutRec plays each
    /// skill's SkillEffect on the player's transform. A skill without config, or with effect 0,
    /// leaves its slot empty. An empty record plays nothing.
    /// </summary>
    void PlaySkillEffect()
    {
        UnPlaySkillEffect();
        int rowCount = netObject.GetRecordRowNum("ShortcutRec");

        if (rowCount <= 0)
        {
            return;
        }

        for (int i = 0; i < 3; ++i)
        {
            int skillId = (int)netObject.GetRecordValue("ShortcutRec", 0, i);
            SkillMainCfgLoader skillMainCfgLoader = ConfigManager.Get<SkillMainCfgLoader>();
            SkillMainCfg cfg = skillMainCfgLoader.GetValue(skillId);
            if (cfg == null)
            {
                continue;
            }
            int effectId = cfg.SkillEffect;
            if (effectId == 0)
            {
                continue;
            }
           skillEffectObjects[i] = EffectManager.Play(effectId, transform, EffectRuntimeQuality.High);
        }
    }

    /// <summary>
    /// Stops every playing skill effect; empty slots are skipped.
    /// </summary>
    public void UnPlaySkillEffect()
    {
        for (int i = 0; i < skillEffectObjects.Length; i++)
        {
            if (skillEffectObjects[i] == null)
                continue;
            EffectManager.StopImmediate(ref skillEffectObjects[i]);
        }
    }
    #endregion
    #region Rush
    /// <summary>
    /// Starts a rush only from Run mode; in any other mode, including Mount, the call is ignored.
    /// </summary>
    public void RushTo(Vector3 position)
    {
        if (CurMovementMode != MovementMode.Run)
        {
            return;
        }
        SetMovementMode(MovementMode.Rush);
        MoveTo(position, true);
    }
    #endregion
    /// <summary>
    /// Runs the base handler, then routes each server property change to the visual or state update
    /// it affects. Names without a case fall through to default and are ignored.
    /// </summary>
    protected override void OnPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        base.OnPropertyChange(netObj, propName, oldVal, newVal);
        switch (propName)
        {
            case "ActiveWeapon":
                {
                    // Matches RefreshWeapons, which forces ET_EQUIPMENT_5 as active in this scene.
                    int sceneId = NetObjectManager.Scene.ConfigID;
                    if (sceneId == 1)
                        break;
                    RefreshWeapons();
                }
                break;
            case "Wing":
                // newVal is unboxed as an int, so this property must arrive as a boxed int or the
                // cast throws.
                if ((int)newVal <= 0)
                {
                    UnequipWing();
                }
                else
                {
                    EquipWing((int)newVal);
                }
                break;
            case "Target":
                if (EntityManager.IsMainPlayer(this))
                {
                    long target = netObject.GetProperty<long>("Target", 0);
                    SelectTarget(target);
                }
                break;
            case "MountFacadeState":
            case "MountFacadeCfgId":
                // Both properties are read fresh instead of from newVal, since either can change
                // alone. Any change rebuilds the mount, even when the id stays the same.
                bool mounted = (netObject.GetProperty<int>("MountFacadeState", 0) > 0);
                int id = netObject.GetProperty<int>("MountFacadeCfgId", 0);
                if (mounted && id > 0)
                {
                    DestroyMount();
                    CreateMount(id);
                }
                else
                {
                    DestroyMount();
                }
                break;
            case "Level":
                // Every Level change plays the same effect on the player.
                EffectManager.Play(3100005, transform, EffectRuntimeQuality.High);
                break;
            case "Body":
                OnBodyChange();
                break;
            case "AtkSpeed":
            case "AtkSpeedAdd":
            case "AtkSpeedMul":
                RefreshSkillSpeed();
                break;
            case "TransferProfessionLevel":
            case "Prof":
                SetSkillActionRecordChange(true);
                break;
            case "CutePet"://公仔
                int cutepetID = GameConvert.IntConvert(newVal, 0);
                if (cutepetID > 0)
                {
                    CreatePetEntity(cutepetID);
                }
                else
                {
                    DestroyPetEntity();
                }
                break;
            case "HPRatio":
                UpdateHPWarning();
                break;
            case "Dead":
                // Death removes pet and mount. Revival recreates the pet from CutePet but not the
                // mount. Both paths clear the selected target.
                int dead = GameConvert.IntConvert(newVal, 0);
                int cutepet = netObj.GetProperty<int>("CutePet", 0);
                if (dead > 0)
                {
                    DestroyPetEntity();
                    DestroyMount();
                }
                else if (cutepet > 0)
                {
                    CreatePetEntity(cutepet);
                }
                RequestSelectTarget(0, false);
                break;
            case "PKMode":
                RequestSelectTarget(0, false);
                break;
            case "Name":
            case "GradeID":
                ModelTopPanel panel = PanelManager.GetPanel<ModelTopPanel>("ModelTopPanel");
                if (panel == null)
                {
                    return;
                }
                panel.PlayerChangeNameOrGradeID(netObj);
                break;
            case "GuildName":
                ModelTopPanel modelTopPanel = PanelManager.GetPanel<ModelTopPanel>("ModelTopPanel");
                if (modelTopPanel == null)
                {
                    return;
                }
                modelTopPanel.PlayerChangeGuild(netObj);
                break;
            case "BodyID":
                break;
            default:
                break;
        }
    }

    void ChangeBone(RobotCfg robotCfg)
    {
    }

    #region update
    /// <summary>
    /// Each helper called here returns early when it has nothing to do, so all of them can run
    /// every frame.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        OnUpdateFightState();
        UpdateHP();
        UpdateMovementMode();
        UpdateSkillTimeOut();
        UpdateSmart();
    }

    /// <summary>
    /// Visibility is decided in LateUpdate, so it uses positions from after this frame's Update
    /// calls.
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
        UpdateVisible();
    }
    /// <summary>
    /// Decides whether another player is visible through the fog. It applies only to players with a
    /// non-negative ID, and only while fog limiting is on. The player is shown if their position
    /// lies inside at least one teammate's fog view polygon. Teammates without a fog view, or with
    /// an empty polygon, are skipped. With no teammates, the player is hidden.
    /// </summary>
    private void UpdateVisible()
    {
        if (ID < 0L)
            return;
        if (isMainPlayer)
            return;
        if (EntityManager.MainPlayer == null)
        {
            return;
        }
        if (MonoBehaviourSingleton<FogManager>.Instance.CanLimitFieldOfView == false)
            return;
        TeamPlayerS = EntityManager.GetTeamWithMainPlayer();
        int teamCount = TeamPlayerS.Count;
        bool bCanSee = false;
        for (int i = 0; i < teamCount; i++)
        {
            if (TeamPlayerS[i].FogFieldOfView == null)
                continue;
            // PolyPointS is the state isCanSee reads, so it has to be assigned to each teammate's
            // polygon before that call.
            PolyPointS = TeamPlayerS[i].FogFieldOfView.viewPoints;
            if(PolyPointS.Count > 0)
            {
                if (bCanSee == false)
                    bCanSee = isCanSee();
                else
                    break;
            }
        }
        SetVisible(bCanSee);
    }
    private List<Vector3> PolyPointS = new List<Vector3>();
    /// <summary>
    /// Even-odd point-in-polygon test in the XZ plane; height is ignored. It counts the polygon
    /// edges that cross pos.z to the right of pos.x. For the square (0,0),(4,0),(4,4),(0,4) and pos
    /// (1,1), only the edge at x=4 counts, so the result is inside.
    /// </summary>
    bool isCanSee()
    {
        int i, j;
        bool inside = false;
        Vector3 pos = this.Position;
        int numPoints = PolyPointS.Count;
        // j trails i by one, starting at the last point, so each pass tests the edge from point j
        // to point i and the final edge closes the polygon.
        for (i = 0, j = numPoints - 1; i < numPoints; j = i++)
        {
            float xi = PolyPointS[i].x;
            float zi = PolyPointS[i].z;
            float xj = PolyPointS[j].x;
            float zj = PolyPointS[j].z;
            // The division is only evaluated when the first test holds, which means zj and
            // zi lie on opposite sides of pos.z and differ, so the divisor is never zero.
            if (((zi > pos.z) != (zj > pos.z))
                 && (pos.x < (xj - xi) * (pos.z - zi) / (zj - zi) + xi))
                inside = !inside;
        }
        return inside;
    }
    #endregion

    #region Shortcut Skills

    /// <summary>
    /// Marks the skill actions for rebuild when shortcuts or a weapon already exist, then listens
    /// for later ShortcutRec changes.
    /// </summary>
    protected override void SetupSkillActions()
    {
        base.SetupSkillActions();
        int row = netObject.GetRecordRowNum("ShortcutRec");
        int weapon = this.NetObject.GetProperty<int>("Weapon", 0);
        if (row > 0 || weapon > 0)
        {
            SetSkillActionRecordChange(true);
        }
        netObject.RegisterRecordChange("ShortcutRec", OnShortcurSkillChange);
    }

    protected override void UnsetupSkillActions()
    {
        base.UnsetupSkillActions();
        netObject.UnregisterRecordChange("ShortcutRec", OnShortcurSkillChange);
    }

    /// <summary>
    /// Any change to ShortcutRec marks the skill actions for rebuild and replays the shortcut skill
    /// effects.
    /// </summary>
    void OnShortcurSkillChange(NetObject netObj, string recordName, 
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        SetSkillActionRecordChange(true);
        PlaySkillEffect();
    }

    protected override void InitSkillIndex()
    {
        base.InitSkillIndex();
    }

    #endregion

    #region BodyChange
    /// <summary>
    /// Chooses the skin: a BodyID below 1 uses the RoleKey config's BornBody, otherwise the robot
    /// config's MatResource. It applies the skin with ChangeSkin, then passes a null list to
    /// RefreshBodyEffects, which stops body effects only when an earlier list had been applied.
    /// </summary>
    private void OnBodyChange()
    {
        string skinName = null;
        int robotBodyID = netObject.GetProperty<int>("BodyID", 0);

        if (robotBodyID < 1)
        {
            int roleKey = netObject.GetProperty<int>("RoleKey", 0);

            RoleKeyCfgLoader roleCfgLoader = ConfigManager.Get<RoleKeyCfgLoader>();
            RoleKeyCfg roleCfg = roleCfgLoader.GetConfig(roleKey);

            skinName = roleCfg.BornBody;
        }
        else
        {
            RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(robotBodyID);
            if (robotCfg != null)
            {
                skinName = robotCfg.MatResource;
            }
        }
        string body = null;
        ChangeSkin(skinName);
        RefreshBodyEffects(body);
    }
    #endregion
    /// <summary>
    /// Releases everything the player attached before the base removal: the warning effect, skill
    /// effects, weapon listener and models, mount and pet.
    /// </summary>
    protected override void OnRemove()
    {
        UnloadHPWarning();
        UnPlaySkillEffect();
        UnequipWeapon();
        DestroyMount();
        DestroyPetEntity();
        base.OnRemove();
    }
    /// <summary>
    /// The mount is a separate entity, so its shadow settings are refreshed alongside the player's
    /// own.
    /// </summary>
    protected override void OnSetupShadowQuality()
    {
        if (mountEntity != null)
        {
            mountEntity.RefreshShadowSettings();
        }
        base.OnSetupShadowQuality();
    }

    //组队
    private List<PlayerEntity> TeamPlayerS = new List<PlayerEntity>();
    /// <summary>
    /// Set in OnReady; together with isMainPlayer it decides whether this player gets a fog view.
    /// </summary>
    private bool isTeamWithMainPlayer;
}

/// <summary>
/// 保存关节
/// </summary>
public class SkinnedMeshData : ScriptableObject
{
    /// <summary>
    /// Bone names in the mesh's bone-index order; ChangeSkin resolves each one with Transform.Find
    /// under the skeleton root.
    /// </summary>
    public string[] bones;
    public Material[] materials;
    public Mesh mesh;
    public string[] extraTransformNames;
}
