using UnityEngine;

/// <summary>
/// Easing by hand for code that animates in its own Update.
/// </summary>
public static class EaseMethod
{
    /// <summary>
    /// Sine ease-out: begin + change * sin(t / duration * range / 2), with t held inside
    /// [0, duration]; a range of PI runs the quarter wave from 0 to 1.
    /// </summary>
    public static float UpdateByEaseOut(float t, float duration, float change, float begin, float range)
    {
        float k = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
        return begin + change * Mathf.Sin(k * range * 0.5f);
    }
}
