/// <summary>
/// The service this client runs under: its area id (fully_aid, a folder of the activity files
/// both on the server and on disk) and the address the activity files are downloaded from.
/// NewActivityManage fills both from the client settings at start-up.
/// </summary>
public class ServiceInfo
{
    public string fully_aid = string.Empty;
    public string activity_url = string.Empty;
}
