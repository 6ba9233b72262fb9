/*
 * Routes each server-disconnect event to one handler. InitManager builds the handler list,
 * initialises it and sorts it by descending Priority. OnDisconnected then makes the first handler
 * whose Check passes the single active handler. While one is active, later disconnect events are
 * ignored, Update forwards frames only to it, and it stays until LeaveCurDisconnected calls its
 * Leave. Handlers call back here to reconnect to the address saved by RecordServiceInfo, to read
 * language text, to quit, or to release themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DisconnectedManager : ManagerTemplate<DisconnectedManager>
{
    private string ServiceIP;
    private int ServiceProt;

    /// <summary>
    /// 当前管理的所有断线信息
    /// </summary>
    private List<IDisconnected> disconnectedList = new List<IDisconnected>();

    /// <summary>
    /// 当前维护的断线对象
    /// </summary>
    IDisconnected currentDisconnected = null;
    /// <summary>
    /// 断线类型
    /// </summary>
    public DisconnectedType DisconnectType
    {
        get;
        set;
    }

    /// <summary>
    /// 记录断线的时间
    /// </summary>
    public float DisconnectedTime
    {
        get;
        set;
    }


    LanguagePackLoader languagePack;
    protected override void InitManager()
    {
        DisconnectedTime = 0;
        DisconnectType = DisconnectedType.DisconnectedTypeNone;
        languagePack = ConfigManager.Get<LanguagePackLoader>();
        disconnectedList.Add(new LoadingPanelDisconnected());
        disconnectedList.Add(new LoginDisconnected());
        disconnectedList.Add(new NormalWorldStateDisconnected());
        disconnectedList.Add(new VersionDisconnected());
        disconnectedList.Add(new KuaFuDisconnected());
        disconnectedList.Add(new ChangeAccountDisconnected());

        // Init must run before the sort, because Init is where each handler sets its Priority.
        for (int i = 0; i < disconnectedList.Count; i++)
        {
            disconnectedList[i].Init();
        }

        //根据优先级先后处理
        disconnectedList.Sort(SortDisconnectedList);

        GameEventManager.RegisterEvent(GameEventTypes.DisconnectedFromServer, OnDisconnected);
    }


    /// <summary>
    /// Puts higher Priority first: 100 against 0 returns -1. List.Sort is not stable, so handlers
    /// with equal Priority may end up in either order.
    /// </summary>
    int SortDisconnectedList(IDisconnected d1, IDisconnected d2)
    {
        int p1 = d1.Priority;
        int p2 = d2.Priority;

        if (p1 > p2)
            return -1;
        else if (p1 < p2)
            return 1;

        return 0;
    }

    void OnDisconnected(GameEventTypes eventType, params object[] args)
    {
        if (currentDisconnected != null)  //如果当前的处理对象不为空，就只会处理当前对象上的东西，只有当该对象处理完毕的时候才会去查询
        {
            return;
        }

        // The time is stamped before the search, so it is updated even when no handler matches.
        DisconnectedTime = Time.time;
        //根据优先级找符合的断线处理对象
        for (int i = 0; i < disconnectedList.Count; i++)
        {
            IDisconnected d = disconnectedList[i];
            if (d.Check())
            {
                // Assigned before Entry because an Entry may call LeaveCurDisconnected. In the
                // other order the slot would be set again after being released and never cleared.
                currentDisconnected = d;
                currentDisconnected.Entry();
                break;
            }
        }
    }

    private void Update()
    {
        if (currentDisconnected == null)
        {
            return;
        }

        currentDisconnected.Update();
    }

    /// <summary>
    /// 离开当前维护的断线对象
    /// </summary>
    public void LeaveCurDisconnected()
    {
        if (currentDisconnected == null)
        {
            return;
        }

        currentDisconnected.Leave();

        currentDisconnected = null;
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Must run before ReConnect, which connects to these stored values.
    /// </summary>
    public void RecordServiceInfo(string ip, int port)
    {
        ServiceIP = ip;
        ServiceProt = port;
    }
    /// <summary>
    /// 重连
    /// </summary>
    public void ReConnect()
    {
        NetworkManager.Connect(ServiceIP, ServiceProt);
    }

    /// <summary>
    /// 得到语言描述
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetLanguage(string key)
    {
        return languagePack.GetConfig(key);
    }
}
