/// <summary>
/// The style of a floating combat text: the label of BattleItemCell it uses and how its value reads.
/// </summary>
public enum FlyFontTypeEnum
{
    DAMAGE,     // damage taken by the player
    MONSTER,    // plain damage dealt to another
    VA,         // "valid" hit
    PAR,        // perfect hit (support skill)
    CIR,        // critical hit
    MISS,
    ADDHP,
    ADDMP,
    Beauty,     // damage dealt by the player's beauty (pet)
    Clone,      // damage between others in a clone
}
