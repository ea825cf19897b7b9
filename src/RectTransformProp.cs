using UnityEngine;

/// <summary>
/// Layout of a UI element made by UIHelper: anchors, pivot, size, scale, rotation and sibling
/// place. A zero size keeps the element's own size and a negative sibling index keeps its place.
/// </summary>
public class RectTransformProp
{
    public Vector2 min;
    public Vector2 max;
    public Vector2 pivot;
    public Vector2 size;
    public Vector3 scale;
    public Vector3 rotation;
    public int siblingIndex;

    public RectTransformProp()
    {
        reset();
    }

    public void reset()
    {
        min = new Vector2(0.5f, 0.5f);
        max = new Vector2(0.5f, 0.5f);
        pivot = new Vector2(0.5f, 0.5f);
        size = Vector2.zero;
        scale = Vector3.one;
        rotation = Vector3.zero;
        siblingIndex = -1;
    }

    public void Apply(RectTransform rt)
    {
        if (rt == null)
        {
            return;
        }
        rt.anchorMin = min;
        rt.anchorMax = max;
        rt.pivot = pivot;
        if (size != Vector2.zero)
        {
            rt.sizeDelta = size;
        }
        rt.localScale = scale;
        rt.localEulerAngles = rotation;
        if (siblingIndex >= 0)
        {
            rt.SetSiblingIndex(siblingIndex);
        }
    }
}
