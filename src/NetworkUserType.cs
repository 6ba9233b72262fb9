/// <summary>
/// The kind of network user NetworkManager.userType records; a normal player is None.
/// </summary>
public enum NetworkUserType
{
    None,
}
