/// <summary>
/// A row of pubg_drop_main: how a resource drop or box shows in the world.
/// </summary>
public class pubg_drop_main
{
    public int ID;
    public int effectID;    // effect played at the drop
    public int OpenRange;   // distance within which the pick-up prompt opens
}
