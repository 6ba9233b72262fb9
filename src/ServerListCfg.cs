/// <summary>
/// One entry of the server list (server_list.json): its key, the server id sent at login, the shown
/// name and the address.
/// </summary>
public class ServerListCfg
{
    public string idx;
    public string sid;
    public string sname;
    public string s_ip;
    public string s_port;

    public override string ToString()
    {
        return sid;
    }
}
