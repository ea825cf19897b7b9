/*
 * A ScrollRect that, after each drag step, clamps the content so its edge can travel at most
 * padding units past the viewport edge on each scrolling axis, and that raises wheel scroll
 * sensitivity to 100.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class UIScrollRect : ScrollRect
{
    public int padding = 50;
    private void Awake()
    {
        scrollSensitivity = 100;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        bool modify = false;
        var rect  = content.rect;
        rect.position = content.rect.position + (Vector2)content.localPosition;

        // Offset of the content's min corner from the viewport's, in the viewport's space; with
        // padding 50, viewport width 400 and content width 1000, x is kept within [-650, 50].
        var pos = rect.position - viewRect.rect.position;

        if (horizontal)
        {
            if (pos.x >= padding )
            {
                pos.x = padding;
                modify = true;
            }
            else if (pos.x <= viewRect.rect.width - rect.width - padding)
            {
                pos.x = viewRect.rect.width - rect.width - padding;
                modify = true;
            }
        }

        if (vertical)
        {
            if (pos.y >= padding)
            {
                pos.y = padding;
                modify = true;
            }
            else if (pos.y <= viewRect.rect.height - rect.height - padding)
            {
                pos.y = viewRect.rect.height - rect.height - padding;
                modify = true;
            }
        }

        // Once an edge is clamped the drag is restarted from the clamped position, so dragging back
        // moves the content at once.
        if (modify)
        {
            // Converts the clamped corner offset back into a local position for the content.
            content.localPosition = viewRect.rect.position + pos - content.rect.position;
            base.OnBeginDrag(eventData);
        }
    }
}
