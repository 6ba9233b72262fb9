/// <summary>
/// The item regions the client names in item requests (CLIENT_CUSTOMMSG_DELETEITEM).
/// </summary>
public enum REGION_LINE_TYPE
{
    REGION_LINE_BAG = 1,
}
