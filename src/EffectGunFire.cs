using UnityEngine;

/// <summary>
/// A flash on a weapon's fire point, hidden until played: a looping one (a grenade's lit fuse) stays
/// until Stop, any other goes out by itself after a shot's moment.
/// </summary>
public class EffectGunFire : Effect
{
    /// <summary>How long one shot's flash stays.</summary>
    public const float FLASH_TIME = 0.1f;

    private float m_showTick;
    private bool m_looping;

    public override void Play()
    {
        m_showTick = 0f;
        m_looping = false;
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
        {
            m_looping |= ps.loop;
        }
        base.Play();
    }

    public override void Stop()
    {
        base.Stop();
        gameObject.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();
        if (!m_playing || m_looping)
        {
            return;
        }
        m_showTick += Time.deltaTime;
        if (m_showTick >= FLASH_TIME)
        {
            Stop();
        }
    }
}
