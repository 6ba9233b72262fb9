/*
 * Base disconnect handler with Priority 0, Check returning false and empty Entry, Leave and
 * Update. Subclasses override these as DisconnectedManager initialises, selects, updates and
 * releases them.
 */
using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class IDisconnected
{
    /// <summary>
    /// 优先级
    /// 数字越大，优先级越大
    /// </summary>
    public int Priority
    {
        get;
        set;
    }


    public virtual void Init()
    {
        Priority = 0;
    }

    /// <summary>
    /// 检查当前是否符合此处理
    /// </summary>
    /// <returns></returns>
    public virtual bool Check()
    {
        return false;
    }

    public virtual void Entry()
    {

    }
    public virtual void Leave()
    {

    }

    public virtual void Update()
    {

    }
}
