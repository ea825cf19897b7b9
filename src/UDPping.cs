/*
 * Estimates round-trip time from a ring of the last 10 sent packet ids, each with its send and
 * receive times. SendUDP fills the next slot and marks it pending, and Receive stamps the first
 * slot that holds the id. Once a second, Update averages receive-minus-send over the answered
 * slots into ping. Init must run first because it creates the arrays.
 */
using UnityEngine;

public class UDPping : Singleton<UDPping>
{
    const int UDPNum = 10;
    const float UpdateInterval = 1;

    float m_tick;
    //审计数组
    uint[] m_udpID;
    float[] m_udpSendTime;
    float[] m_udpRecvTime;
    int m_index;

    float m_ping;

    public void Init()
    {
        m_udpID = new uint[UDPNum];
        m_udpSendTime = new float[UDPNum];
        m_udpRecvTime = new float[UDPNum];
        for (int i = 0; i < UDPNum; i++)
        {
            m_udpSendTime[i] = 0f;
            // Every slot starts out answered with a delta of 0.03, so ping averages to 0.03 before
            // any traffic.
            m_udpRecvTime[i] = 0.03f;
        }
        m_tick = 0;
        m_index = 0;
        m_ping = 0f;
    }

    public float ping
    {
        get
        {
            return m_ping;
        }
    }

    public void SendUDP(uint id)
    {
        if (Singleton<PlayerBattleModel>.Instance.battle_state.state == (int)BattleState.GameOver)
        {
            return;
        }

        m_udpID[m_index] = id;
        m_udpSendTime[m_index] = Time.timeSinceLevelLoad;
        // A negative receive time keeps the slot out of the average until Receive answers it;
        // after 10 sends the ring wraps and overwrites the oldest slot.
        m_udpRecvTime[m_index] = -1;
        m_index = ((m_index + 1) % UDPNum);
    }

    public void Receive(uint id)
    {
        for (int i = 0; i < m_udpID.Length; i++)
        {
            if (m_udpID[i] == id)
            {
                m_udpRecvTime[i] = Time.timeSinceLevelLoad;
                return;
            }
        }
    }

    public void Update()
    {
        if (Time.time - m_tick >= UpdateInterval)
        {
            m_tick = Time.time;
            float totalDeltaTime = 0;
            int recvNum = 0;
            for (int i = 0; i < m_udpSendTime.Length; i++)
            {
                if (m_udpRecvTime[i] > 0)
                {
                    recvNum++;
                    totalDeltaTime += (m_udpRecvTime[i] - m_udpSendTime[i]);
                }
            }

            if (Singleton<PlayerBattleModel>.Instance.battle_state.state == (int)BattleState.Init ||
                (Singleton<PlayerBattleModel>.Instance.battle_state.state == (int)BattleState.Prepare && WorldManager.singleton.isSuperHero))
            {
                m_ping = 0.063f;
            }
            else
            {
                // Deltas of 0.05 and 0.07 average to 0.06; if every slot is pending, the value is
                // 9999.999.
                m_ping =  recvNum > 0 ? (totalDeltaTime / recvNum) : 9999.999f;
            }
        }
    }
}
