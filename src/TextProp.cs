using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Look of a Text made by UIHelper.ShowText, with the layout of its rect when rect is set.
/// </summary>
public class TextProp
{
    public int fontSize = 18;
    public Color color = Color.white;
    public TextAnchor anchor = TextAnchor.MiddleCenter;
    public HorizontalWrapMode horizontalWrap = HorizontalWrapMode.Wrap;
    public RectTransformProp rect;

    public void Apply(Text text)
    {
        if (text == null)
        {
            return;
        }
        text.fontSize = fontSize;
        text.color = color;
        text.alignment = anchor;
        text.horizontalOverflow = horizontalWrap;
        if (rect != null)
        {
            rect.Apply(text.rectTransform);
        }
    }
}
