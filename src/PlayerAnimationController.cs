/*
 * Plays a model's clips through a legacy Animation component. Each call first lets the base
 * controller record the request, then looks up the clip's AnimationState by name; if there is one,
 * it sets the state's layer and the recorded speed before playing or cross-fading it. A speed
 * change goes to every state and a looping change to the component's wrap mode. With no component,
 * or with an unknown clip, only the recorded state changes.
 */
using UnityEngine;

/// <summary>
/// Drives a model with a legacy Animation (older role models): states are its clips; parameters only
/// stay recorded, as the legacy component has none.
/// </summary>
public class PlayerAnimationController : PlayerAniBaseController
{
    public PlayerAnimationController(BasePlayer player) : base(player)
    {
    }

    public override void Play(string aniName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        base.Play(aniName, layer, normalizedTime);
        AnimationState state = StateOf(aniName);
        if (state == null)
        {
            return;
        }
        // Layer and speed are set on the state before it starts, so a clip started here always
        // runs at the recorded speed.
        state.layer = LayerIndex(layer);
        state.speed = m_speed;
        m_animation.Play(aniName);
        if (!float.IsNegativeInfinity(normalizedTime))
        {
            // NegativeInfinity, the default, leaves the start time alone. Any other value is
            // clamped, so 1.5 puts the clip at its end (1) and -0.2 at its start (0).
            state.normalizedTime = Mathf.Clamp01(normalizedTime);
        }
    }

    public override void CrossFade(string aniName, float fadeTime, int layer = -1)
    {
        base.CrossFade(aniName, fadeTime, layer);
        AnimationState state = StateOf(aniName);
        if (state == null)
        {
            return;
        }
        state.layer = LayerIndex(layer);
        state.speed = m_speed;
        m_animation.CrossFade(aniName, fadeTime);
    }

    public override void SetSpeed(float value)
    {
        base.SetSpeed(value);
        if (m_animation == null)
        {
            return;
        }
        foreach (AnimationState state in m_animation)
        {
            state.speed = value;
        }
    }

    public override void SetLooping(bool value)
    {
        base.SetLooping(value);
        if (m_animation != null)
        {
            m_animation.wrapMode = value ? WrapMode.Loop : WrapMode.Once;
        }
    }

    private AnimationState StateOf(string aniName)
    {
        if (m_animation == null || string.IsNullOrEmpty(aniName))
        {
            return null;
        }
        // Indexing by name gives null for a clip the component does not hold, so Play and
        // CrossFade return early for unknown names.
        return m_animation[aniName];
    }
}
