/*
 * Runs delayed callbacks in two queues, one timed by Time.time (scaled) and one by
 * Time.realtimeSinceStartup. SetTimeOut inserts an entry sorted by end time and returns its id;
 * RemoveTimeOut drops entries by id or by delegate. Update must be called repeatedly to fire due
 * entries, which it takes from the head of each queue. Init must run first, since the lists are
 * created there.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 计时器管理
/// </summary>
public static class TimerManager
{
    #region 静态成员

    /// <summary>
    /// Guards each list insertion and removal; the reads and walks around them are not locked.
    /// </summary>
    private static readonly object m_queueLock = new object();
    
    #endregion

    #region 成员变量

    /// <summary>
    /// Last issued timer id; ids start at 1 after Init, so 0 never matches a timer.
    /// </summary>
    private static int m_uidGlobal;

    /// <summary>
    /// Scaled-time timers, kept in ascending endTime order.
    /// </summary>
    private static LinkedList<TimerVo> m_timerList;

    /// <summary>
    /// Real-time timers, kept in ascending endTime order.
    /// </summary>
    private static LinkedList<TimerVo> m_timerIgnoreScaleList;

    #endregion

    #region 初始化

    /// <summary>
    /// Calling it again drops every pending timer and restarts ids from 1.
    /// </summary>
    public static void Init()
    {
        m_uidGlobal = 0;
        m_timerList = new LinkedList<TimerVo>(); ;
        m_timerIgnoreScaleList = new LinkedList<TimerVo>(); ;
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 指定秒后执行时间函数
    /// </summary>
    public static int SetTimeOut(float delay, Action action, bool ignoreTimeScale = false)
    {
        return SetTimeOutCore(action, null, null, delay, ignoreTimeScale);
    }

    /// <summary>
    /// 指定秒后执行时间函数
    /// </summary>
    public static int SetTimeOut(float delay, Action<object> action, object param, bool ignoreTimeScale = false)
    {
        return SetTimeOutCore(null, action, param, delay, ignoreTimeScale);
    }

    /// <summary>
    /// 通过时间ID，删除计时器
    /// </summary>
    public static void RemoveTimeOut(int uid)
    {
        // The id does not record which queue holds it, so both are searched.
        RemoveTimeOutCore(m_timerList, null, null, uid);
        RemoveTimeOutCore(m_timerIgnoreScaleList, null, null, uid);
    }


    /// <summary>
    /// 通过时间函数名，删除计时器
    /// </summary>
    public static void RemoveTimeOut(Action action)
    {
        // Removes every entry whose delegate is equal, not just the first.
        RemoveTimeOutCore(m_timerList, action, null, 0);
        RemoveTimeOutCore(m_timerIgnoreScaleList, action, null, 0);
    }

    /// <summary>
    /// 通过时间函数名，删除计时器
    /// </summary>
    public static void RemoveTimeOut(Action<object> action)
    {
        RemoveTimeOutCore(m_timerList, null, action, 0);
        RemoveTimeOutCore(m_timerIgnoreScaleList, null, action, 0);
    }

    private static int SetTimeOutCore(Action action, Action<object> actionWithParams, object param, float delay, bool ignoreTimeScale = false)
    {
        int uidBefore = m_uidGlobal;
        // Only a positive delay with at least one callback is queued; everything else goes to the
        // else branch.
        if (delay > 0.0f && (action != null || actionWithParams != null))
        {
            m_uidGlobal++;

            LinkedList<TimerVo> list = ignoreTimeScale ? m_timerIgnoreScaleList : m_timerList;

            TimerVo vo = new TimerVo();
            vo.uid = m_uidGlobal;
            vo.action = action;
            vo.actionWithParams = actionWithParams;
            vo.param = param;
            vo.delay = delay;
            vo.ignoreTimeScale = ignoreTimeScale;
            vo.time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
            vo.endTime = vo.time + vo.delay;

            // Inserts before the first strictly later endTime, so equal end times fire in the
            // order they were set.
            LinkedListNode<TimerVo> node = list.First;
            while (node != null)
            {
                if (vo.endTime < node.Value.endTime)
                {
                    lock (m_queueLock)
                    {
                        list.AddBefore(node, vo);
                    }
                    break;
                }
                else
                {
                    node = node.Next;
                }
            }

            if (node == null)
            {
                lock (m_queueLock)
                {
                    list.AddLast(vo);
                }
            }
        }
        else
        {
            // A zero delay runs the callbacks at once inside this call; a negative or NaN delay,
            // or a positive delay with no callback, throws.
            if (delay == 0.0f)
            {
                if (action != null)
                {
                    action();
                }

                if (actionWithParams != null)
                {
                    actionWithParams(param);
                }
            }
            else
            {
                throw new Exception("Ошибка параметров функции управл. временем регистрации!");
            }
        }
        // A zero delay issues no id of its own: it returns the last id that its action issued (a
        // chain started here), else 0, which matches no timer.
        return m_uidGlobal != uidBefore ? m_uidGlobal : 0;
    }

    private static void RemoveTimeOutCore(LinkedList<TimerVo> list, Action action, Action<object> actionWithParams, int uid)
    {
        LinkedListNode<TimerVo> node = list.First;
        LinkedListNode<TimerVo> node2;

        while (node != null)
        {
            // uid 0 disables id matching, which is how the delegate overloads call this.
            if (uid != 0 && node.Value.uid == uid)
            {
                node2 = node;
                node = node.Next;
                
                // References are cleared so an entry still held elsewhere cannot run or keep its
                // parameter alive.
                node2.Value.action = null;
                node2.Value.actionWithParams = null;
                node2.Value.param = null;

                lock (m_queueLock)
                {
                    if (list.Contains(node2.Value))
                        list.Remove(node2);
                }
                continue;
            }
            // Delegate == compares target and method, so a new delegate for the same method still
            // matches.
            if ((action != null && node.Value.action == action) ||
                (actionWithParams != null && node.Value.actionWithParams == actionWithParams))
            {
                LinkedListNode<TimerVo> value = node;
                node = node.Next;
                
                value.Value.action = null;
                value.Value.actionWithParams = null;
                value.Value.param = null;

                lock (m_queueLock)
                {
                    if (list.Contains(value.Value))
                        list.Remove(value);
                }
            }
            else
            {
                node = node.Next;
            }
        }
    }

    #endregion

    #region 更新函数

    public static void Update()
    {
        // Each queue is checked against the clock it was scheduled with.
        UpdateTimer(m_timerList, Time.time);
        UpdateTimer(m_timerIgnoreScaleList, Time.realtimeSinceStartup);
    }

    private static void UpdateTimer(LinkedList<TimerVo> list, float nowTime)
    {
        LinkedListNode<TimerVo> node = list.First;
        LinkedListNode<TimerVo> node2;

        while (node != null)
        {
            // Sorting means the first not-yet-due entry ends the scan.
            if (nowTime < node.Value.endTime)
            {
                break;
            }

            node2 = node;
            node = node.Next;
            // Removed before invoking, so a callback removing its own id finds nothing, and one
            // that sets a new timeout gets a new entry.
            lock (m_queueLock)
            {
                if (list.Contains(node2.Value))
                    list.Remove(node2);
            }

            if (node2.Value.action != null)
            {
                node2.Value.action();
            }

            if (node2.Value.actionWithParams != null)
            {
                node2.Value.actionWithParams(node2.Value.param);
            }
            // Cleared after the run so the fired entry holds no callback or parameter.
            node2.Value.action = null;
            node2.Value.actionWithParams = null;
            node2.Value.param = null;
        }
    }

    #endregion

    #region 辅助函数

    public static void Clear()
    {
        // The id counter is not reset, so ids issued after Clear keep increasing.
        m_timerList.Clear();
        m_timerIgnoreScaleList.Clear();
    }

    #endregion
    
    /// <summary>
    /// One pending timeout; time is the start reading on the queue's clock and endTime is time plus
    /// delay on that same clock.
    /// </summary>
    private class TimerVo
    {
        public int uid;
        public float delay;
        public bool ignoreTimeScale;
        public float time;
        public float endTime;
        public Action action;
        public Action<object> actionWithParams;
        public object param;
    }
}
