using UnityEngine;

/// <summary>
/// A timed effect whose size the caller sets per use (a hit mark scaled by distance); its prefab scale
/// comes back when it returns to the pool, so the next use starts from it.
/// </summary>
public class EffectTimeAndScale : EffectTimeout
{
    private Vector3 m_prefabScale;
    private bool m_scaleKept;

    void Awake()
    {
        m_prefabScale = transform.localScale;
        m_scaleKept = true;
    }

    public override void Release()
    {
        if (m_scaleKept)
        {
            transform.localScale = m_prefabScale;
        }
        base.Release();
    }
}
