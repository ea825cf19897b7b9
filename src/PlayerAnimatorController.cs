/*
 * Mirrors every animation request onto an Animator. Each override first passes the call to the
 * base controller, which keeps the recorded state, and then forwards the same arguments to the
 * Animator when one is set. Play and CrossFade also skip empty state names, but the parameter
 * setters forward any name. An Animator can be assigned after the speed was set, so SetAnimator
 * copies the recorded speed onto it.
 */
using UnityEngine;

/// <summary>
/// Drives a role model's Animator: states, parameters, speed and layer weights go to it as well as to
/// the recorded state.
/// </summary>
public class PlayerAnimatorController : PlayerAniBaseController
{
    public PlayerAnimatorController(BasePlayer player) : base(player)
    {
    }

    public override void SetAnimator(Animator kAnimator)
    {
        base.SetAnimator(kAnimator);
        if (m_animator != null)
        {
            // Applies the speed recorded while no Animator was set. Without this, a newly assigned
            // Animator would keep its own speed until the next SetSpeed.
            m_animator.speed = m_speed;
        }
    }

    public override void Play(string aniName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        base.Play(aniName, layer, normalizedTime);
        if (m_animator != null && !string.IsNullOrEmpty(aniName))
        {
            // Layer -1 and NegativeInfinity are passed through unchanged; the Animator reads them
            // as "any layer" and "keep the current time".
            m_animator.Play(aniName, layer, normalizedTime);
        }
    }

    public override void CrossFade(string aniName, float fadeTime, int layer = -1)
    {
        base.CrossFade(aniName, fadeTime, layer);
        if (m_animator != null && !string.IsNullOrEmpty(aniName))
        {
            m_animator.CrossFade(aniName, fadeTime, layer);
        }
    }

    public override void SetBool(string name, bool value)
    {
        base.SetBool(name, value);
        if (m_animator != null)
        {
            m_animator.SetBool(name, value);
        }
    }

    public override void SetTrigger(string name)
    {
        base.SetTrigger(name);
        if (m_animator != null)
        {
            m_animator.SetTrigger(name);
        }
    }

    public override void SetFloat(string name, float value)
    {
        base.SetFloat(name, value);
        if (m_animator != null)
        {
            m_animator.SetFloat(name, value);
        }
    }

    public override void SetInteger(string name, int value)
    {
        base.SetInteger(name, value);
        if (m_animator != null)
        {
            m_animator.SetInteger(name, value);
        }
    }

    public override void SetSpeed(float value)
    {
        base.SetSpeed(value);
        if (m_animator != null)
        {
            m_animator.speed = value;
        }
    }

    protected override void SetLayerWeight(int layer, float weight)
    {
        base.SetLayerWeight(layer, weight);
        if (m_animator != null)
        {
            m_animator.SetLayerWeight(layer, weight);
        }
    }
}
