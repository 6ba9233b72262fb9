/// <summary>
/// Values of the animator's "weapontype" parameter.
/// </summary>
public enum WeaponType
{
    Free = 0,
}
