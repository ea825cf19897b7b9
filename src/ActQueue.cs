/*
 * Buffers TweenData entries built from PlayerActParam and hands them out oldest first, so received
 * actions replay as timed tweens. Enqueue gives each TWEEN entry a time budget, which is shared
 * with the non-TWEEN entries queued since the previous TWEEN. It orders entries by index when one
 * is given. Dequeue releases the head, except that an entry with tweenTime -1 waits until the last
 * released position is within 0.05 of it. Only Dequeue sets m_lastPos and m_lastDequeueMovePos,
 * and both survive Clear and DequeueLastPos.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 动作队列
/// </summary>
public class ActQueue
{
    List<TweenData> m_list = new List<TweenData>();

    /// <summary>
    /// Number of TWEEN entries currently queued; Enqueue raises it, Dequeue lowers it and Clear
    /// zeroes it.
    /// </summary>
    int m_moveDataCnt = 0;

    public int moveCount { get { return m_moveDataCnt; } }
    public int count { get { return m_list.Count; } }
    internal TweenData Enqueue(PlayerActParam param)
    {
        TweenData data = new TweenData();
        data.InitWithPAP( param);
        float tweenTime = param.isAI ? GlobalConfig.gameSetting.AITweenTime: GlobalConfig.gameSetting.TweenTime;
        if( data.type == TD_TYPE.TWEEN)
        {
            data.tweenTime = tweenTime;
            // tweenBegin ends one past the newest queued TWEEN, or 0 when none is queued; entries
            // from there on share this new TWEEN's time.
            int tweenBegin = 0;
            for ( int i= m_list.Count - 1; i >= 0; i--)
            {
                if( m_list[i].type == TD_TYPE.TWEEN)
                {
                    tweenBegin = i + 1;
                    break;
                }
            }

            if( m_list.Count != 0 && tweenBegin <= m_list.Count - 1)
            {
                if( data.moveState == PlayerMoveState.RUN)
                {
                    // A RUN tween does not share its time; it marks every entry after the last
                    // TWEEN with -2 instead.
                    for( int i = tweenBegin; i < m_list.Count; i++)
                    {
                        m_list[i].tweenTime = -2.0f;
                    }
                }
                else
                {
                    // The path starts at the newest queued TWEEN, or else at the last dequeued
                    // TWEEN; if neither exists, it starts at the first pending entry's own
                    // position and an error is logged.
                    Vector3 lastPos;
                    if( tweenBegin > 0)
                    {
                        lastPos = m_list[tweenBegin - 1].pos.ToVector3();
                    }
                    else if( m_lastDequeueMovePos == GameConst.Vector4399)//第一个move数据
                    {
                        lastPos = m_list[tweenBegin].pos.ToVector3();
                        Logger.Error("Fuck m_lastDequeueMovePos not init");
                    }
                    else
                    {
                        lastPos = m_lastDequeueMovePos;
                    }
                    Vector3 cur = lastPos;

                    // Sums the path length through each pending MOVE up to the new entry's
                    // position.
                    float totalWalkDistance = 0.0f;
                    for( int i = tweenBegin; i < m_list.Count; i++)
                    {
                        if( m_list[i].type == TD_TYPE.MOVE)
                        {
                            totalWalkDistance += (m_list[i].pos.ToVector3() - cur).magnitude;
                            cur = m_list[i].pos.ToVector3();
                        }
                    }
                    totalWalkDistance += (data.pos.ToVector3() - cur).magnitude;
                    //tween to last move data pos
                    cur = lastPos;

                    // Each MOVE gets time in proportion to its leg of the path, and the new entry
                    // gets the rest. Example: budget 0.2 and smoothDeltaTime 0.02 leave 0.18; legs
                    // of 3 and 4 give the MOVE 0.18*3/7≈0.077 and the new entry ≈0.103.
                    float tweenLeftTime = tweenTime - Time.smoothDeltaTime;
                    float tweenTallTime = 0.0f;
                    for( int i = tweenBegin; i < m_list.Count; i++)
                    {
                        if( m_list[i].type == TD_TYPE.MOVE)
                        {   
                            if( totalWalkDistance == 0.0f)
                            {
                                m_list[i].tweenTime = 0.0f;
                            }
                            else
                            {
                                m_list[i].tweenTime = tweenLeftTime * (m_list[i].pos.ToVector3() - cur).magnitude / totalWalkDistance;
                            }
                            tweenTallTime += m_list[i].tweenTime;
                            cur = m_list[i].pos.ToVector3();
                        }
                    }

                    data.tweenTime = tweenLeftTime - tweenTallTime;

                    float lastLeft = (data.pos.ToVector3() - cur).magnitude;

                    // A non-positive remainder while distance is still left to cover becomes 0.
                    if( data.tweenTime <= 0.0f &&  lastLeft > 0.0f)
                    {
                        data.tweenTime = 0.0f;
                    }
                }
            }
        }
        else
        {
            // Non-TWEEN entries start at -1, which Dequeue reads as "wait until this position is
            // reached", unless a later TWEEN reassigns their time.
            data.tweenTime = -1.0f;
        }
        if (param.index == -1)
        {
            m_list.Add(data);
        }
        else
        {
            // Inserts before the first entry whose index is not -1 and is larger. Equal indices
            // keep arrival order, entries with index -1 are skipped in the comparison, and an
            // index above all others goes to the end.
            int insertPos = -1;
            for (int i = 0; i < m_list.Count; i++)
            {
                if (m_list[i].index != -1 && data.index < m_list[i].index)
                {
                    insertPos = i;
                    break;
                }
            }
            if (insertPos == -1)
            {
                m_list.Add(data);
            }
            else
            {
                m_list.Insert(insertPos, data);
            }
        }

        if (data.type == TD_TYPE.TWEEN)
        {
            m_moveDataCnt++;
        }

        return data;
    }

    /// <summary>
    /// Position of the last dequeued TWEEN; it holds the GameConst.Vector4399 sentinel until one is
    /// dequeued.
    /// </summary>
    Vector3 m_lastDequeueMovePos = GameConst.Vector4399;//上一个出队列的move数据
    /// <summary>
    /// Position of the last dequeued entry without noTween; it starts as the zero vector.
    /// </summary>
    Vector3 m_lastPos;
    public TweenData Dequeue()
    {
        if (m_list.Count == 0)
        {
            return null;
        }
        TweenData data = m_list[0];
        // A waiting head blocks the whole queue: Dequeue returns null and leaves it in place until
        // m_lastPos is within 0.05 of it. It then plays with zero tween time.
        if (!data.noTween && data.tweenTime == -1.0f)
        {
            Vector3 pos = data.pos.ToVector3();
            float deltaMoveDis = (pos - m_lastPos).magnitude;
            if (deltaMoveDis > 0.05f)
            {
                return null;
            }
            else
            {
                data.tweenTime = 0.0f;
            }
        }
        m_list.RemoveAt(0);
        if (data.type == TD_TYPE.TWEEN)
        {
            m_lastDequeueMovePos = data.pos.ToVector3();
            m_moveDataCnt--;
        }
        if (!data.noTween)
        {
            m_lastPos = data.pos.ToVector3();
        }
        return data;
    }


    //skip  到最新的位置
    public TweenData DequeueLastPos()
    {
        if (m_list.Count == 0)
        {
            return null;
        }
        // Returns the newest entry and drops all the others, without updating either remembered
        // position.
        TweenData data = m_list[m_list.Count -1];
        Clear();
        return data;
    }

    /// <summary>
    /// 加快进度
    /// </summary>
    /// <param name="factor"></param>
    public void SpeedUp(float factor)
    {
        // Only entries already queued get the factor; entries enqueued afterwards are not changed.
        for (int i = 0; i < m_list.Count; ++i)
        {
            m_list[i].speedUpFactor = factor;
        }
    }

    public void Clear()
    {
        m_list.Clear();
        m_moveDataCnt = 0;
    }

}
