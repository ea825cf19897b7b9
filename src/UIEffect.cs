/*
 * Every ShowEffect overload leads to Create with defaults: no timer, no sorting and destroy on
 * end. Create loads and places the prefab, then calls Play. A failed create still returns an
 * object marked destroyed, so callers can call Play, Hide and Destroy on it without null checks.
 * Play and Hide toggle the particles and manage one TimerManager timeout whose id is kept in
 * m_timerId, and OnTimeOut ends the effect and fires the callback. Destroy is final: isDestroy
 * stays true and Play does nothing afterwards.
 */
using System;
using UnityEngine;

/// <summary>
/// A particle effect shown in the UI: the prefab "Effect/" + name, put under a target (or beside
/// it, before or after it in draw order) at a local position. With a time it ends by itself after
/// that many seconds, being destroyed (or only hidden when destroyOnEnd is false) and then calling
/// its callback. With addSorting the effect is lifted above the UI it sits in.
/// </summary>
public class UIEffect
{
    public GameObject m_goEffect;
    /// <summary>
    /// Set by Play, Hide and Destroy. It reflects the last request, not whether the object is
    /// active.
    /// </summary>
    public bool m_hide;

    private bool m_destroyed;
    private float m_time;
    private bool m_destroyOnEnd = true;
    /// <summary>
    /// 0 means no timeout is pending. StopTimer and OnTimeOut reset it.
    /// </summary>
    private int m_timerId;
    private Action<object> m_callBack;
    private object m_param;

    public bool isDestroy
    {
        // Also true when the GameObject was destroyed from outside, for example with its parent,
        // because of Unity's null equality.
        get { return m_destroyed || m_goEffect == null; }
    }

    public string name { get; private set; }

    #region constructors

    public static UIEffect ShowEffect(Transform target, string name)
    {
        return Create(target, UIEffectShowType.Parent, name, 0f, Vector3.zero, false, true, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, bool addSorting)
    {
        return Create(target, UIEffectShowType.Parent, name, 0f, Vector3.zero, addSorting, true, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, float time)
    {
        return Create(target, UIEffectShowType.Parent, name, time, Vector3.zero, false, true, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, Vector3 pos)
    {
        return Create(target, UIEffectShowType.Parent, name, 0f, pos, false, true, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, float time, Vector3 pos, bool destroyOnEnd = true)
    {
        return Create(target, UIEffectShowType.Parent, name, time, pos, false, destroyOnEnd, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, float time, bool addSorting, bool destroyOnEnd)
    {
        return Create(target, UIEffectShowType.Parent, name, time, Vector3.zero, addSorting, destroyOnEnd, null, null);
    }

    public static UIEffect ShowEffect(Transform target, string name, float time, Action<object> callBack, object param = null)
    {
        return Create(target, UIEffectShowType.Parent, name, time, Vector3.zero, false, true, callBack, param);
    }

    /// <summary>
    /// The only public entry that combines a chosen placement with a time.
    /// </summary>
    public static UIEffect ShowEffect(Transform target, UIEffectShowType showType, string name, float time, bool destroyOnEnd)
    {
        return Create(target, showType, name, time, Vector3.zero, false, destroyOnEnd, null, null);
    }

    /// <summary>
    /// The bool overloads use the target's own localPosition, so the effect sits over the target in
    /// their shared parent. The Vector3 overloads use pos as given.
    /// </summary>
    public static UIEffect ShowEffectBefore(Transform target, string name, bool addSorting)
    {
        return Create(target, UIEffectShowType.SiblingBefore, name, 0f, SiblingPos(target), addSorting, true, null, null);
    }

    public static UIEffect ShowEffectBefore(Transform target, string name, Vector3 pos)
    {
        return Create(target, UIEffectShowType.SiblingBefore, name, 0f, pos, false, true, null, null);
    }

    public static UIEffect ShowEffectAfter(Transform target, string name, bool addSorting)
    {
        return Create(target, UIEffectShowType.SiblingAfter, name, 0f, SiblingPos(target), addSorting, true, null, null);
    }

    public static UIEffect ShowEffectAfter(Transform target, string name, Vector3 pos)
    {
        return Create(target, UIEffectShowType.SiblingAfter, name, 0f, pos, false, true, null, null);
    }

    private static Vector3 SiblingPos(Transform target)
    {
        return target != null ? target.localPosition : Vector3.zero;
    }

    /// <summary>
    /// As a child, pos is relative to the target; as a sibling it is the place in the target's
    /// parent.
    /// </summary>
    private static UIEffect Create(Transform target, UIEffectShowType showType, string name, float time, Vector3 pos,
        bool addSorting, bool destroyOnEnd, Action<object> callBack, object param)
    {
        UIEffect effect = new UIEffect();
        effect.name = name;
        effect.m_time = time;
        effect.m_destroyOnEnd = destroyOnEnd;
        effect.m_callBack = callBack;
        effect.m_param = param;
        // The callback never runs for such an effect: Play returns before setting a timer, so
        // OnTimeOut is never reached.
        if (target == null || string.IsNullOrEmpty(name))
        {
            effect.m_destroyed = true;
            return effect;
        }

        GameObject go = ResourceManager.LoadInstance("Effect/" + name, EResType.UIEffect);
        if (go == null)
        {
            effect.m_destroyed = true;
            return effect;
        }
        go.name = name;
        Transform trans = go.transform;
        // A sibling placement falls back to a child of the target when the target has no parent,
        // and the index step below is then skipped.
        Transform parent = showType == UIEffectShowType.Parent || target.parent == null ? target : target.parent;
        trans.SetParent(parent, false);
        if (parent != target)
        {
            int index = target.GetSiblingIndex();
            // With the target at index 2, "before" puts the effect at 2 and pushes the target to
            // 3, while "after" puts the effect at 3.
            trans.SetSiblingIndex(showType == UIEffectShowType.SiblingBefore ? index : index + 1);
        }
        trans.localPosition = pos;
        trans.localScale = Vector3.one;
        go.ApplyLayer(target.gameObject.layer);
        effect.m_goEffect = go;

        if (addSorting)
        {
            go.AddMissingComponent<SortingOrderRenderer>();
        }
        effect.Play();
        return effect;
    }

    #endregion

    /// <summary>
    /// Shows the effect again and restarts its particles; restartTimer also starts its time anew.
    /// </summary>
    public void Play(bool restartTimer = true)
    {
        if (isDestroy)
        {
            return;
        }
        m_hide = false;
        // Turned off and on again, so an effect that is already active restarts its enable-time
        // behaviour.
        m_goEffect.SetActive(false);
        m_goEffect.SetActive(true);
        // The true argument includes inactive children, so every particle system restarts.
        ParticleSystem[] systems = m_goEffect.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].Play();
        }
        // With restartTimer false, a running timer is kept and only a missing one is started. With
        // time 2, Play(false) one second in still ends one second later.
        if (m_time > 0f && (restartTimer || m_timerId == 0))
        {
            StopTimer();
            m_timerId = TimerManager.SetTimeOut(m_time, OnTimeOut, true);
        }
    }

    public void Hide()
    {
        // Runs before the destroyed check, so the flag and timer are cleared even when the object
        // is already gone.
        m_hide = true;
        StopTimer();
        if (isDestroy)
        {
            return;
        }
        ParticleSystem[] systems = m_goEffect.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].Stop();
        }
        // Stopped and deactivated but kept, so Play can show it again.
        m_goEffect.SetActive(false);
    }

    public void Destroy()
    {
        StopTimer();
        m_destroyed = true;
        m_hide = true;
        if (m_goEffect != null)
        {
            UnityEngine.Object.Destroy(m_goEffect);
        }
        // Cleared at once, even though Unity removes the object later in the frame, so isDestroy
        // is already true afterwards.
        m_goEffect = null;
    }

    private void StopTimer()
    {
        if (m_timerId != 0)
        {
            TimerManager.RemoveTimeOut(m_timerId);
            m_timerId = 0;
        }
    }

    private void OnTimeOut()
    {
        // Cleared first because this timeout has already fired, so the StopTimer inside Destroy or
        // Hide does not try to remove it again.
        m_timerId = 0;
        if (m_destroyOnEnd)
        {
            Destroy();
        }
        else
        {
            Hide();
        }
        // Runs after the effect is destroyed or hidden, so the callback already sees isDestroy or
        // m_hide. A direct Hide or Destroy stops the timer, so the callback is not called in that
        // case.
        if (m_callBack != null)
        {
            m_callBack(m_param);
        }
    }
}
