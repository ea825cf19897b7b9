/*
 * Moves the object along its forward axis by speed times deltaTime each frame while playing. The
 * last step is shortened so the tracer stops exactly at distance, and Complete ends the effect
 * there; otherwise the EffectTimeout update runs as usual, so the time-out still applies. A zero
 * or negative distance means no distance limit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tracer: flies along its facing at speed until it has covered distance or its time-out is up.
/// </summary>
public class EffectMove : EffectTimeout
{
    public float distance;
    public float speed;

    /// <summary>
    /// Distance covered since the last Play; compared with distance to stop.
    /// </summary>
    private float m_moved;
    private List<Renderer> m_renderers;

    public List<Renderer> rendererList
    {
        get
        {
            if (m_renderers == null)
            {
                // Filled on first access, including inactive children; renderers added later are
                // not picked up.
                m_renderers = new List<Renderer>(GetComponentsInChildren<Renderer>(true));
            }
            return m_renderers;
        }
    }

    public override void Play()
    {
        // Reset before the base Play so a replayed tracer measures its distance from zero again.
        m_moved = 0f;
        base.Play();
    }

    protected override void Update()
    {
        // A speed of zero or less moves nothing and leaves only the time-out to end the effect.
        if (m_playing && speed > 0f)
        {
            float step = speed * Time.deltaTime;
            // Example: distance 10, moved 9 and a step of 3 is cut to 1, so the tracer lands
            // exactly on 10.
            if (distance > 0f && m_moved + step >= distance)
            {
                step = distance - m_moved;
            }
            transform.position += transform.forward * step;
            m_moved += step;
            if (distance > 0f && m_moved >= distance)
            {
                // Returns without the base update once the distance is covered.
                Complete();
                return;
            }
        }
        base.Update();
    }
}
