using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of the battle's players: released player objects (Release(false)) waiting to be reused by
/// type, and their model GameObjects waiting to be reused by name.
/// </summary>
public static class PlayerManager
{
    private static readonly Dictionary<string, Stack<GameObject>> s_goPool = new Dictionary<string, Stack<GameObject>>();
    private static readonly Dictionary<Type, Stack<BasePlayer>> s_objPool = new Dictionary<Type, Stack<BasePlayer>>();

    public static void CacheGO(string key, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Stack<GameObject> pool;
        if (!s_goPool.TryGetValue(key, out pool))
        {
            pool = new Stack<GameObject>();
            s_goPool[key] = pool;
        }
        pool.Push(go);
    }

    /// <summary>Takes a cached model of that name out of the pool; null when none is left.</summary>
    public static GameObject GetGO(string key)
    {
        Stack<GameObject> pool;
        if (!s_goPool.TryGetValue(key, out pool))
        {
            return null;
        }
        while (pool.Count > 0)
        {
            GameObject go = pool.Pop();
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    public static void ReleaseGO()
    {
        foreach (Stack<GameObject> pool in s_goPool.Values)
        {
            foreach (GameObject go in pool)
            {
                if (go != null)
                {
                    ResourceManager.Destroy(go);
                }
            }
        }
        s_goPool.Clear();
    }

    public static void CacheObj(BasePlayer player)
    {
        if (player == null)
        {
            return;
        }
        Stack<BasePlayer> pool;
        if (!s_objPool.TryGetValue(player.GetType(), out pool))
        {
            pool = new Stack<BasePlayer>();
            s_objPool[player.GetType()] = pool;
        }
        if (!pool.Contains(player))
        {
            pool.Push(player);
        }
    }

    /// <summary>A released player of that type made active again, or a new one.</summary>
    public static T NewObj<T>() where T : BasePlayer, new()
    {
        Stack<BasePlayer> pool;
        if (s_objPool.TryGetValue(typeof(T), out pool) && pool.Count > 0)
        {
            T player = (T)pool.Pop();
            player.ReActive();
            return player;
        }
        return new T();
    }

    /// <summary>Releases the pooled players for good (models too) and empties the pool.</summary>
    public static void ReleaseObj()
    {
        foreach (Stack<BasePlayer> pool in s_objPool.Values)
        {
            foreach (BasePlayer player in pool)
            {
                player.Release(true);
            }
        }
        s_objPool.Clear();
    }
}
