/// <summary>
/// Range of a player's weapon slots (slot n is index n - 1).
/// </summary>
public enum WeaponIndex
{
    min = 0,
    max = 4,
}
