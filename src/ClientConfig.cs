/// <summary>
/// Plain data fields holding the client, server list, patch and pack version values.
/// </summary>
public class ClientConfig
{
    public int small_client;
    public long server_list_version;
    public long patch_version;
    public int pack_version;
}
