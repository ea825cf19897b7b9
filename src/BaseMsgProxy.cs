/*
 * Keeps a lazily created map from string keys to handler lists, so callers can register and
 * unregister callbacks per key and Dispatch calls each handler for a key with a CDict payload.
 * Re-adding a handler under a key keeps a single entry, and removing or dispatching on an unknown
 * key does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseMsgProxy
{
    public delegate void MsgHandler(CDict data);
    protected Dictionary<string, List<MsgHandler>> m_msgHandlerList;

    public BaseMsgProxy()
    {

    }

    public void Init()
    {

    }

    public void AddMsgHandler(string key, MsgHandler handler)
    {
        if (null == m_msgHandlerList)
        {
            m_msgHandlerList = new Dictionary<string, List<MsgHandler>>();
        }

        List<MsgHandler> handlerList;
        if (!m_msgHandlerList.ContainsKey(key))
        {
            handlerList = new List<MsgHandler>();
            m_msgHandlerList[key] = handlerList;
        }
        var list = m_msgHandlerList[key];
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveMsgHandler(string key, MsgHandler handler)
    {
        if (null == m_msgHandlerList)
        {
            return;
        }

        if (m_msgHandlerList.ContainsKey(key))
        {
            List<MsgHandler> list = m_msgHandlerList[key];
            if (list.Contains(handler))
            {
                list.Remove(handler);
            }
        }
    }

    public void Dispatch(string key, CDict data)
    {
        if (null == m_msgHandlerList)
        {
            return;
        }

        if (m_msgHandlerList.ContainsKey(key))
        {
            List<MsgHandler> list = m_msgHandlerList[key];

            for (int i = 0; i < list.Count; i++)
            {
                MsgHandler handler = list[i];
                handler(data);
                // Re-finding the handler after the call tolerates removal during dispatch: if the
                // handler in slot 2 removes itself, IndexOf gives -1, i becomes 1, and the loop's
                // increment visits the entry that shifted into slot 2.
                int idx = list.IndexOf(handler);
                i = idx < 0 ? i - 1 : idx;
            }
        }
    }
}
