using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The HUD's skill (aim) stick. While it is held the player's facing is locked to the aim
/// (isLockDirection, read by the camera controllers' moves); releasing it fires: OnClickWeaponBullet
/// is raised. UpdateSkillSperation sets the skill it operates.
/// </summary>
public class JoyStickDirectionCtr : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static bool isLockDirection;

    public event Action OnClickWeaponBullet;

    private int m_skillId;

    public int SkillID { get { return m_skillId; } }

    public void UpdateSkillSperation(int skillId)
    {
        m_skillId = skillId;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isLockDirection = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isLockDirection = false;
        if (OnClickWeaponBullet != null)
        {
            OnClickWeaponBullet();
        }
    }
}
