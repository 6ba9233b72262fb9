/*
 * Estimates server time in milliseconds from a pair of values: the client clock when the last
 * reply was handled and the server timestamp in that reply. Queries go out when the main player
 * entity is created and every CHECK_TIME seconds while connected, and replies arrive through the
 * registered custom message handler. GetServerTime adds the client time elapsed since that reply
 * to the stored server time, and the DateTime helpers turn milliseconds into local time. All of
 * this state is static.
 */
using XLua;

using System;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class ServerTimeManager : ManagerTemplate<ServerTimeManager>
{
    /// <summary>
    /// Seconds between queries, compared with Time.time in Update.
    /// </summary>
    const int CHECK_TIME = 5;
    static long lastReceiveClientTime;
    static long lastReceiveServerTime;
    static float lastQueryTime;

    protected override void InitManager()
    {
        // Until a reply arrives both values match, so GetServerTime returns the client clock.
        lastReceiveClientTime = GetClientTime();
        lastReceiveServerTime = lastReceiveClientTime;

        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_SERVER_TIME,
                                            OnServerCustommsgSendSeverTime);

        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCraete);
    }

    static void OnEntityCraete(GameEventTypes eventType, object[] args)
    {
        BaseEntity entity = (BaseEntity)args[0];
        if (entity.ID == NetObjectManager.MainPlayerID)
        {
            QueryServerTime();
        }
    }

    static void OnServerCustommsgSendSeverTime(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        long clientTime = varList.ReadNextInt64();
        long serverTime = varList.ReadNextInt64();


        long now = GetClientTime();
        // A first value later than the current client clock is dropped and the previous pair is
        // kept.
        if (clientTime > now)
        {
            return;
        }
        // The moment of handling is stored, so the server time is tied to when the reply was
        // processed.
        lastReceiveClientTime = now;
        lastReceiveServerTime = serverTime;
    }

    void Update()
    {
        if (NetworkManager.Connected)
        {
            if (Time.time - lastQueryTime > CHECK_TIME)
            {
                QueryServerTime();
            }
        }
    }

    public static void QueryServerTime()
    {
        lastQueryTime = Time.time;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUERY_SERVER_TIME, GetClientTime());
    }

    public static long GetServerTime()
    {
        long clientTime = GetClientTime();
        // E.g. reply handled at client 1000 with server 5000; at client 1500 this returns 5500.
        return (clientTime - lastReceiveClientTime) + lastReceiveServerTime;
    }

    public static DateTime GetCurrDateTime()
    {
        // The division is on a long, so milliseconds are cut to whole seconds before AddSeconds:
        // 1234567 gives 1234.
        double secsTimeStampDouble = GetServerTime() / 1000;

        // The epoch is shifted to local time, so the result is a local wall-clock time.
        DateTime originTime_LocalTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        return originTime_LocalTime.AddSeconds(secsTimeStampDouble); // 当地时间
    }

    public static string GetCurrFormatTime()
    {
        return GetCurrDateTime().ToString("HH:mm:ss");
    }

    public static long GetClientTime()
    {
        DateTime time19700101 = new DateTime(1970, 1, 1, 0, 0, 0);
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds since 1970 UTC.
        return ((DateTime.Now.ToUniversalTime().Ticks - time19700101.Ticks) / 10000);
    }

    /// <summary>
    /// DateTime timeStamp = ConvertDoubleToDateTime(15096.0001504629629629630);
    /// </summary>
    public static DateTime ConvertDoubleToDateTime(double t)
    {
        //依照1899/12/30为基准, 1天=1
        DateTime THE_DATE = new DateTime(1899, 12, 30);
        // The whole part counts days and the fraction is the time of day: 1.5 gives 1899-12-31
        // 12:00.
        return THE_DATE.AddDays(t);
    }

    public static DateTime ConvertLongToDateTime(long t)
    {

        DateTime originTime_LocalTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        // Same cut to whole seconds as GetCurrDateTime.
        double secsTimeStampDouble = t / 1000;
        return originTime_LocalTime.AddSeconds(secsTimeStampDouble); // 当地时间
    }
}
