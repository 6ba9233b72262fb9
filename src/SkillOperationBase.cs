using UnityEngine;

/// <summary>
/// The skill operation (aiming) control a HUD panel holds for its current skill.
/// </summary>
public class SkillOperationBase : MonoBehaviour
{
}
