using UnityEngine;

/// <summary>
/// Tweens a UI element's anchored position.
/// </summary>
public class TweenAnchoredPosition : UITweener
{
    public Vector2 from;
    public Vector2 to;

    private RectTransform m_rect;

    public Vector2 value
    {
        get { return Rect.anchoredPosition; }
        set { Rect.anchoredPosition = value; }
    }

    private RectTransform Rect
    {
        get
        {
            if (m_rect == null)
            {
                m_rect = gameObject.GetRectTransform();
            }
            return m_rect;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    /// <summary>
    /// Moves go's anchored position from where it is now to pos over duration seconds.
    /// </summary>
    public static TweenAnchoredPosition Begin(GameObject go, float duration, Vector2 pos)
    {
        TweenAnchoredPosition comp = Begin<TweenAnchoredPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
