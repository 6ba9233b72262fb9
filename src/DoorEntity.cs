/// <summary>
/// An NPC whose config Script is "Door".
/// </summary>
public class DoorEntity : DoorEntityBase
{
}
