/*
 * Shows one weapon slot of an entity as effect objects. RefreshWeapon stores the config id and
 * active flag, stops the effects from the last equip, and plays new ones chosen from EquipMainCfg.
 * Each renderer of a played effect is moved to the Weapon layer and given the owner's per-object
 * lighting. Search finds a named transform inside the first effect's model once that model has
 * loaded.
 */
using System;
using UnityEngine;
[XLua.Hotfix]
public class WeaponItemBase
{
    protected BaseEntity Owner;
    protected int ConfigID = 0;
    protected int Index = 0;

    public bool IsActive = false;
    protected EffectObject effectObject;
    protected EffectObject effectObject2;

    public WeaponItemBase(BaseEntity owner, int idx)
    {
        Owner = owner;
        // Stored one above idx, and EquipWeapon compares it with EQUIPMENTPOSITION values.
        Index = idx + 1;
    }

    public virtual void RefreshWeapon(int configID, bool isActive)
    {
        ConfigID = configID;
        IsActive = isActive;

        // Old effects are stopped before EquipWeapon overwrites the effect fields.
        UnequipWeapon();
        EquipWeapon();
    }

    public virtual void UnequipWeapon()
    {
        if (effectObject != null)
        {
            EffectManager.StopImmediate(ref effectObject);
        }
        if (effectObject2 != null)
        {
            EffectManager.StopImmediate(ref effectObject2);
        }
    }

    protected virtual void EquipWeapon()
    {
        EquipMainCfg equipMainCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(ConfigID);
        if (equipMainCfg == null)
        {
            // An unknown config id leaves the slot empty after the unequip.
            return;
        }

        if (IsActive)
        {
            Owner.SetAnimationInt("weapontype", equipMainCfg.WeaponType);
        }

        int weaponLayer = LayerMask.NameToLayer("Weapon");
        Func<Renderer,bool> func = delegate(Renderer renderer)
        {
            renderer.gameObject.layer = weaponLayer;

            Material material = renderer.material;
            if (Owner.perObjectLightingEnabled)
            {
                material.SetVector("_CharacterLightDir2", Owner.lightDir);
                material.SetColor("_CharacterLightColor2", Owner.lightColor);
                material.EnableKeyword("PER_OBJECT_LIGHTING");
            }
            else
            {
                material.DisableKeyword("PER_OBJECT_LIGHTING");
            }
            
            return true;
        };

        // Choice of weapon: slots after WEAPON5 keep LeftWeapon. Other slots use the two hand
        // weapons when active. An inactive WEAPON2 uses RightWeapon, and other inactive slots keep
        // LeftWeapon.
        int weaponId = equipMainCfg.LeftWeapon;
        int weaponId2 = 0;

        if (Index <= (int)EQUIPMENTPOSITION.WEAPON5)
        {
            if (IsActive)
            {
                weaponId = equipMainCfg.HandWeapon;
                weaponId2 = equipMainCfg.HandWeapon2;
            }
            else if (Index == (int)EQUIPMENTPOSITION.WEAPON2)
            {
                weaponId = equipMainCfg.RightWeapon;
            }
        }

        // An id of zero or less plays nothing for that effect.
        if (weaponId > 0)
        {
            effectObject = EffectManager.Play(weaponId, Owner.transform, EffectRuntimeQuality.High);
            if (effectObject != null)
            {
                effectObject.ApplyOnRenderers(func);
            }
        }

        if (weaponId2 > 0)
        {
            effectObject2 = EffectManager.Play(weaponId2, Owner.transform, EffectRuntimeQuality.High);
            if (effectObject2 != null)
            {
                effectObject2.ApplyOnRenderers(func);
            }
        }
    }

    /// <summary>
    /// Returns null until the first effect exists and has loaded.
    /// </summary>
    public Transform Search(string bpoint)
    {
        if (effectObject == null || !effectObject.IsLoaded)
        {
            return null;
        }

        return TransformUtil.Search(effectObject.Model.transform, bpoint);
    }
}
