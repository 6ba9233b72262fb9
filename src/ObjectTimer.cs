using UnityEngine;

/// <summary>
/// A named countdown on its own GameObject (found by that name): every interval seconds it calls
/// onRunning, count times in all, then onFinish, and removes itself. Both callbacks get the args
/// given to Run.
/// </summary>
public class ObjectTimer : MonoBehaviour
{
    private float interval;
    private int count;
    private TimerFinish onFinish;
    private TimerRunning onRunning;
    private object[] args;
    private float elapsed;
    private bool running;

    public static ObjectTimer CreateTimer(string name)
    {
        GameObject go = new GameObject(name);
        return go.AddComponent<ObjectTimer>();
    }

    /// <param name="immediately">run the first tick now instead of after one interval</param>
    public void Run(float interval, int count, TimerFinish onFinish, TimerRunning onRunning, bool immediately = false, params object[] args)
    {
        this.interval = interval;
        this.count = count;
        this.onFinish = onFinish;
        this.onRunning = onRunning;
        this.args = args;
        elapsed = 0;
        running = true;
        if (immediately)
        {
            Tick();
        }
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.deltaTime;
        while (running && elapsed >= interval)
        {
            elapsed -= interval;
            Tick();
        }
    }

    private void Tick()
    {
        count--;
        if (onRunning != null)
        {
            onRunning(args);
        }
        if (running && count <= 0)
        {
            running = false;
            if (onFinish != null)
            {
                onFinish(args);
            }
            Destroy();
        }
    }

    /// <summary>
    /// Stops the timer without finishing it.
    /// </summary>
    public void Destroy()
    {
        running = false;
        Destroy(gameObject);
    }
}
