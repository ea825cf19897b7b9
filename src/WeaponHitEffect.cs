/*
 * Base for a pooled weapon-hit effect. Show marks it visible with a lifetime in seconds. Update
 * counts that lifetime down by frame time and calls Stop at zero. Stop hides it and hands it back
 * to the manager's pool through Reclaim, so Init must have run first.
 */
using UnityEngine;

class WeaponHitEffect
{
    public string assetName
    {
        get { return m_assetName; }
    }

    public string type
    {
        get { return m_type; }
    }

    protected WeaponHitEffectManager m_mgr;
    protected string m_type;
    /// <summary>
    /// Set by Release. Subclasses check it to discard resources that finish loading afterwards.
    /// </summary>
    protected bool m_released;
    protected float m_lifeTime;
    protected bool m_show;
    protected string m_assetName;

    public virtual void Release()
    {
        m_released = true;
    }

    public virtual void Init(WeaponHitEffectManager mgr)
    {
        m_mgr = mgr;
    }

    public virtual void Init(WeaponHitEffectManager mgr, string assetName)
    {
        m_mgr = mgr;
        m_assetName = assetName;
    }

    public virtual void Show(Transform parent, float time)
    {
        m_show = true;
        m_lifeTime = time;
    }

    public virtual void Show(Color color, float time)
    {
        m_show = true;
        m_lifeTime = time;
    }

    public virtual void Stop()
    {
        m_show = false;
        m_mgr.Reclaim(this);
    }

    public virtual void Update()
    {
        if (!m_show)
        {
            return;
        }

        m_lifeTime -= Time.deltaTime;
        // Stop runs once per Show, because it clears m_show and Update returns early after that.
        if (m_lifeTime <= 0)
        {
            Stop();
        }
    }
}
