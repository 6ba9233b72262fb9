/*
 * Static login data shared across the game: server address, account, password, chosen server, and
 * the ysdk token and flag.
 */
using UnityEngine;

[XLua.Hotfix]
public class User
{
    public static string ip = "192.168.1.65";
    public static int port = 2001;
    public static string account = string.Empty;
    public static string password = string.Empty;

    //用于华为和IOS登陆验证情况下需要用到
    public static ServerListCfg server;
    public static string ysdkPayToken = string.Empty;
    public static string ysdkFlag = string.Empty;


}
