using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of world effects: GetEffect hands out an effect of the prefab "Effect/" + name with the
/// asked Effect component, reusing a reclaimed one when there is one; Reclaim hides an effect and
/// keeps it for the next request of the same name and kind.
/// </summary>
public class EffectManager
{
    public static EffectManager singleton;

    private const string EFFECT_PATH = "Effect/";

    private readonly Dictionary<string, Stack<Effect>> m_pool = new Dictionary<string, Stack<Effect>>();
    private readonly Dictionary<Effect, string> m_keys = new Dictionary<Effect, string>();
    private GameObject m_poolRoot;

    public EffectManager()
    {
        singleton = this;
    }

    private static string PoolKey(string name, Type type)
    {
        return type.Name + ":" + name;
    }

    private Transform PoolRoot
    {
        get
        {
            if (m_poolRoot == null)
            {
                m_poolRoot = new GameObject("EffectPool");
                UnityEngine.Object.DontDestroyOnLoad(m_poolRoot);
            }
            return m_poolRoot.transform;
        }
    }

    /// <summary>
    /// Calls back with the effect, active and unparented, or with null when it cannot be loaded.
    /// </summary>
    public void GetEffect<T>(string name, Action<T> callBack) where T : Effect
    {
        if (string.IsNullOrEmpty(name))
        {
            if (callBack != null)
            {
                callBack(null);
            }
            return;
        }
        string key = PoolKey(name, typeof(T));
        Stack<Effect> stack;
        while (m_pool.TryGetValue(key, out stack) && stack.Count > 0)
        {
            T pooled = stack.Pop() as T;
            if (pooled == null)
            {
                continue;
            }
            pooled.transform.SetParent(null, false);
            pooled.gameObject.SetActive(true);
            if (callBack != null)
            {
                callBack(pooled);
            }
            return;
        }

        ResourceManager.LoadBattlePrefab(EFFECT_PATH + name, (GameObject go, uint crc) =>
        {
            T effect = null;
            if (go != null)
            {
                effect = go.AddMissingComponent<T>();
                m_keys[effect] = key;
            }
            if (callBack != null)
            {
                callBack(effect);
            }
        }, EResType.Battle);
    }

    /// <summary>
    /// Hides the effect and keeps it for reuse; an effect this manager did not make is destroyed.
    /// </summary>
    public void Reclaim(Effect effect)
    {
        if (effect == null)
        {
            return;
        }
        string key;
        if (!m_keys.TryGetValue(effect, out key))
        {
            UnityEngine.Object.Destroy(effect.gameObject);
            return;
        }
        Stack<Effect> stack;
        if (!m_pool.TryGetValue(key, out stack))
        {
            stack = new Stack<Effect>();
            m_pool.Add(key, stack);
        }
        if (stack.Contains(effect))
        {
            return;
        }
        effect.gameObject.SetActive(false);
        effect.transform.SetParent(PoolRoot, false);
        stack.Push(effect);
    }

    /// <summary>
    /// Destroys every pooled effect; effects still in use stay with their users.
    /// </summary>
    public void ReleaseAllRes()
    {
        foreach (Stack<Effect> stack in m_pool.Values)
        {
            foreach (Effect effect in stack)
            {
                if (effect != null)
                {
                    m_keys.Remove(effect);
                    UnityEngine.Object.Destroy(effect.gameObject);
                }
            }
        }
        m_pool.Clear();
        List<Effect> dead = new List<Effect>();
        foreach (Effect effect in m_keys.Keys)
        {
            if (effect == null)
            {
                dead.Add(effect);
            }
        }
        for (int i = 0; i < dead.Count; i++)
        {
            m_keys.Remove(dead[i]);
        }
    }

    /// <summary>
    /// Starts (or stops) every particle system under trans; restart clears them before playing.
    /// </summary>
    public static void PlayEffect(Transform trans, bool play = true, bool restart = false)
    {
        if (trans == null)
        {
            return;
        }
        ParticleSystem[] systems = trans.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            if (!play)
            {
                systems[i].Stop();
                continue;
            }
            if (restart)
            {
                systems[i].Stop();
                systems[i].Clear();
            }
            systems[i].Play();
        }
    }

    /// <summary>
    /// The material line for hits on a body part (as WeaponBase.PlayerHitSound maps them): head 7,
    /// chest 8, belly 9, other parts 11, anything else 8.
    /// </summary>
    public static ConfigMaterialLine GetPlayerHitEffectCfg(int bodyPart)
    {
        int matTypeId;
        switch (bodyPart)
        {
            case 1: matTypeId = 7; break;
            case 2: matTypeId = 8; break;
            case 3: matTypeId = 9; break;
            case 5: matTypeId = 11; break;
            default: matTypeId = 8; break;
        }
        ConfigMaterial config = ConfigManager.GetConfig<ConfigMaterial>();
        return config != null ? config.GetLine(matTypeId) : null;
    }

    public static string GetPlayerHitEffect(int bodyPart)
    {
        ConfigMaterialLine line = GetPlayerHitEffectCfg(bodyPart);
        return line != null ? line.HitEffect : "";
    }
}
