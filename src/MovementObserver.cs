/*
 * Periodically serializes the entity's movement and sends it as a move request, syncing sooner
 * when the movement mode changes.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class MovementObserver : MonoBehaviour
{
    public float syncInterval = 0.2f;

    private BaseEntity m_entity;
    private MovementMode m_lastMode;
    private QuickVarList m_netData;
    private float m_syncCountdown = 0;

    private void Start()
    {
        // The network setting overrides the inspector value.
        syncInterval = NetworkManager.SyncInterval;
        m_entity = GetComponent<BaseEntity>();
        if (m_entity == null)
        {
            // Without a BaseEntity the component disables itself, so Update never runs.
            enabled = false;
            return;
        }
        m_netData = QuickVarList.Get();
    }

    void Update()
    {
        MovementMode mode = m_entity.CurMovementMode;
        if(mode != m_lastMode)
        {
            // mode changed, sync at next frame
            m_syncCountdown = 0;
        }
        m_lastMode = mode;

        // The countdown starts at 0 and a mode change zeroes it, so the decrement makes it
        // negative and the sync happens in this same Update; with a 0.2 s interval and 0.016 s
        // frames it goes negative on the 13th frame after a sync.
        m_syncCountdown -= Time.deltaTime;
        if(m_syncCountdown < 0)
        {
            m_syncCountdown = syncInterval;
            SyncNow();
        }
    }

    private void SyncNow()
    {
        if (!enabled)
            return;
        m_netData.Clear();
        // The buffer is reused and cleared each time; nothing is sent when serialization returns
        // false or when disconnected, and such a tick is dropped, not retried.
        if(m_entity.SerializeMovement(ref m_netData))
        {
            if(NetworkManager.Connected)
            {
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REQUEST_MOVE, m_netData);
            }
        }
        
    }
}
