using UnityEngine;

/// <summary>
/// A world effect from EffectManager's pool: placed on a transform or at a point, played and stopped
/// (its particle systems and animations), and handed back to the pool by Release.
/// </summary>
public class Effect : MonoBehaviour
{
    protected bool m_playing;

    private float m_fadeShowTime;
    private float m_fadeTime;
    private float m_fadeTick;

    public bool isPlaying
    {
        get { return m_playing; }
    }

    /// <summary>
    /// Rides on parent at its origin, keeping its own scale.
    /// </summary>
    public void Attach(Transform parent)
    {
        transform.SetParent(parent, false);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public void Attach(Vector3 pos)
    {
        Attach(pos, Vector3.zero, Space.World, null, 0f, 0f);
    }

    public void Attach(Vector3 pos, Vector3 dir)
    {
        Attach(pos, dir, Space.World, null, 0f, 0f);
    }

    /// <summary>
    /// Placed at pos facing dir (a zero dir keeps the rotation), in world space or in parent's space,
    /// lifted offset along dir (off a wall it hit) and rolled rotZ degrees about dir.
    /// </summary>
    public void Attach(Vector3 pos, Vector3 dir, Space space, Transform parent, float offset, float rotZ = 0f)
    {
        Transform trans = transform;
        trans.SetParent(parent, space == Space.World);
        Vector3 normal = dir.sqrMagnitude > 0f ? dir.normalized : Vector3.zero;
        if (space == Space.Self && parent != null)
        {
            trans.localPosition = pos + normal * offset;
            trans.localRotation = normal != Vector3.zero ? Quaternion.LookRotation(normal) : Quaternion.identity;
        }
        else
        {
            trans.position = pos + normal * offset;
            if (normal != Vector3.zero)
            {
                trans.rotation = Quaternion.LookRotation(normal);
            }
        }
        if (rotZ != 0f)
        {
            trans.Rotate(0f, 0f, rotZ, Space.Self);
        }
    }

    public virtual void Play()
    {
        gameObject.SetActive(true);
        m_playing = true;
        m_fadeTick = 0f;
        EffectManager.PlayEffect(transform, true, true);
        foreach (Animation ani in GetComponentsInChildren<Animation>(true))
        {
            ani.Stop();
            ani.Play();
        }
    }

    public virtual void Stop()
    {
        m_playing = false;
        EffectManager.PlayEffect(transform, false);
        foreach (Animation ani in GetComponentsInChildren<Animation>(true))
        {
            ani.Stop();
        }
    }

    /// <summary>
    /// Back to EffectManager's pool.
    /// </summary>
    public virtual void Release()
    {
        Stop();
        m_fadeShowTime = 0f;
        if (EffectManager.singleton != null)
        {
            EffectManager.singleton.Reclaim(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetLayer(int layer)
    {
        gameObject.ApplyLayer(layer);
    }

    /// <summary>
    /// Each play hides itself again after showTime seconds, fading over fadeTime; used where no
    /// first-person camera layer hides the effect.
    /// </summary>
    public void SetFadeOut(float showTime, float fadeTime)
    {
        m_fadeShowTime = showTime;
        m_fadeTime = fadeTime;
        m_fadeTick = 0f;
    }

    protected virtual void Update()
    {
        if (!m_playing || m_fadeShowTime <= 0f)
        {
            return;
        }
        m_fadeTick += Time.deltaTime;
        if (m_fadeTick >= m_fadeShowTime + m_fadeTime)
        {
            Stop();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The longest of the effect's animations, 0 when it has none.
    /// </summary>
    protected float NaturalLength()
    {
        float length = 0f;
        foreach (Animation ani in GetComponentsInChildren<Animation>(true))
        {
            foreach (AnimationState state in ani)
            {
                length = Mathf.Max(length, state.length);
            }
            if (ani.clip != null)
            {
                length = Mathf.Max(length, ani.clip.length);
            }
        }
        return length;
    }
}
