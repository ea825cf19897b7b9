using UnityEngine;

/// <summary>
/// A weapon model's legacy Animation as the weapons use it (fire, reload, switch and idle clips loaded
/// at run time); every call is safe before a model is set or after it is released.
/// </summary>
public class FPSAnimation
{
    private Animation m_animation;

    public Animation animation
    {
        get { return m_animation; }
    }

    public void SetAnimation(Animation kAnimation)
    {
        m_animation = kAnimation;
    }

    public AnimationClip GetClip(string aniName)
    {
        if (m_animation == null || string.IsNullOrEmpty(aniName))
        {
            return null;
        }
        return m_animation.GetClip(aniName);
    }

    public void AddClip(AnimationClip clip, string aniName)
    {
        if (m_animation == null || clip == null || string.IsNullOrEmpty(aniName))
        {
            return;
        }
        if (m_animation.GetClip(aniName) == null)
        {
            m_animation.AddClip(clip, aniName);
        }
    }

    /// <summary>
    /// Plays a clip from its start.
    /// </summary>
    public bool Play(string aniName)
    {
        AnimationState state = StateOf(aniName);
        if (state == null)
        {
            return false;
        }
        state.time = 0f;
        return m_animation.Play(aniName);
    }

    public void CrossFade(string aniName, float fadeLength = 0.3f)
    {
        if (StateOf(aniName) != null)
        {
            m_animation.CrossFade(aniName, fadeLength);
        }
    }

    /// <summary>
    /// Plays the clip after the ones playing now have finished.
    /// </summary>
    public AnimationState PlayQueued(string aniName)
    {
        if (StateOf(aniName) == null)
        {
            return null;
        }
        return m_animation.PlayQueued(aniName, QueueMode.CompleteOthers);
    }

    public AnimationState CrossFadeQueued(string aniName, float fadeLength)
    {
        if (StateOf(aniName) == null)
        {
            return null;
        }
        return m_animation.CrossFadeQueued(aniName, fadeLength, QueueMode.CompleteOthers);
    }

    public bool IsPlaying(string aniName)
    {
        return m_animation != null && m_animation.IsPlaying(aniName);
    }

    public void Stop()
    {
        if (m_animation != null)
        {
            m_animation.Stop();
        }
    }

    /// <summary>
    /// Puts every running clip on its last frame, so a cut-short motion (a switch away, a jump)
    /// leaves the weapon in its end pose.
    /// </summary>
    public void Jump2End()
    {
        if (m_animation == null)
        {
            return;
        }
        foreach (AnimationState state in m_animation)
        {
            if (state.enabled)
            {
                state.normalizedTime = 1f;
            }
        }
    }

    public void Release()
    {
        Stop();
        m_animation = null;
    }

    private AnimationState StateOf(string aniName)
    {
        if (m_animation == null || string.IsNullOrEmpty(aniName))
        {
            return null;
        }
        return m_animation[aniName];
    }
}
