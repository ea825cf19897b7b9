using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookups kept on a pooled model, so a model taken again from the pool skips walking its children:
/// named components, hit boxes, behaviours, renderers, audio sources, its effect node, scale and layer.
/// </summary>
public class ModelComponentCache : MonoBehaviour
{
    private readonly Dictionary<string, Component> m_components = new Dictionary<string, Component>();

    public List<BoxCollider> modelBoxColider;
    public Behaviour[] modelBehaviours;
    public List<Renderer> renderers;
    public List<AudioSource> audiosources = new List<AudioSource>();
    public GameObject effect1;
    public Vector3 defaultScale = Vector3.one;
    /// <summary>Layer last applied to the model's children; -1 before any.</summary>
    public int goLayer = -1;

    /// <summary>
    /// True once something was cached under key (a cached null counts: the model has no such part).
    /// </summary>
    public bool HasInited(string key)
    {
        return m_components.ContainsKey(key);
    }

    public void CacheComponent(string key, Component component)
    {
        m_components[key] = component;
    }

    /// <summary>
    /// The component cached under key; if none was cached, the one on go (or, with inChildren, below
    /// it), which is then cached.
    /// </summary>
    public T FindComponent<T>(string key, GameObject go, bool inChildren = true) where T : Component
    {
        Component cached;
        if (m_components.TryGetValue(key, out cached))
        {
            return cached as T;
        }
        T found = null;
        if (go != null)
        {
            found = inChildren ? go.GetComponentInChildren<T>() : go.GetComponent<T>();
        }
        m_components[key] = found;
        return found;
    }

    /// <summary>
    /// The T on go, added when missing, cached under key.
    /// </summary>
    public T AddMissingComponent<T>(string key, GameObject go) where T : Component
    {
        Component cached;
        if (m_components.TryGetValue(key, out cached) && cached != null)
        {
            T typed = cached as T;
            if (typed != null)
            {
                return typed;
            }
        }
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        m_components[key] = comp;
        return comp;
    }

    public void CacheBoxCollider(List<BoxCollider> colliders)
    {
        modelBoxColider = colliders;
    }
}
