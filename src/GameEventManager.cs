using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide events. RaiseEvent may be called from any thread: it queues the event, and the queue
/// is dispatched in order on the main thread in Update. RaiseEventSync dispatches at once on the
/// caller's thread. Handlers may register and unregister while an event is dispatched; a handler
/// removed during a dispatch is not called by it.
/// </summary>
public class GameEventManager : MonoBehaviourSingleton<GameEventManager>
{
    private struct QueuedEvent
    {
        public GameEventTypes type;
        public object[] args;
    }

    private static readonly Dictionary<GameEventTypes, List<GameEventCallback>> m_handlers = new Dictionary<GameEventTypes, List<GameEventCallback>>();
    private static readonly object m_queueLock = new object();
    private static List<QueuedEvent> m_queue = new List<QueuedEvent>();
    private static List<QueuedEvent> m_dispatching = new List<QueuedEvent>();

    public static void RegisterEvent(GameEventTypes type, GameEventCallback callback)
    {
        if (callback == null)
        {
            return;
        }
        lock (m_handlers)
        {
            List<GameEventCallback> list;
            if (!m_handlers.TryGetValue(type, out list))
            {
                list = new List<GameEventCallback>();
                m_handlers.Add(type, list);
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }
    }

    public static void UnregisterEvent(GameEventTypes type, GameEventCallback callback)
    {
        lock (m_handlers)
        {
            List<GameEventCallback> list;
            if (m_handlers.TryGetValue(type, out list))
            {
                list.Remove(callback);
            }
        }
    }

    public static void RaiseEvent(GameEventTypes type, params object[] args)
    {
        lock (m_queueLock)
        {
            m_queue.Add(new QueuedEvent { type = type, args = args });
        }
    }

    public static void RaiseEventSync(GameEventTypes type, params object[] args)
    {
        GameEventCallback[] handlers;
        lock (m_handlers)
        {
            List<GameEventCallback> list;
            if (!m_handlers.TryGetValue(type, out list) || list.Count == 0)
            {
                return;
            }
            handlers = list.ToArray();
        }
        for (int i = 0; i < handlers.Length; i++)
        {
            if (i > 0 && !IsRegistered(type, handlers[i]))
            {
                continue;
            }
            try
            {
                handlers[i](type, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static bool IsRegistered(GameEventTypes type, GameEventCallback callback)
    {
        lock (m_handlers)
        {
            List<GameEventCallback> list;
            return m_handlers.TryGetValue(type, out list) && list.Contains(callback);
        }
    }

    /// <summary>
    /// Events raised while the queue is dispatched wait for the next frame.
    /// </summary>
    void Update()
    {
        lock (m_queueLock)
        {
            if (m_queue.Count == 0)
            {
                return;
            }
            List<QueuedEvent> swap = m_dispatching;
            m_dispatching = m_queue;
            m_queue = swap;
        }
        for (int i = 0; i < m_dispatching.Count; i++)
        {
            RaiseEventSync(m_dispatching[i].type, m_dispatching[i].args);
        }
        m_dispatching.Clear();
    }
}
