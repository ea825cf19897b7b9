using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds small UI pieces in code: images, texts and buttons that are made on the first call that
/// shows them and then only updated and shown or hidden.
/// </summary>
public static class UIHelper
{
    public static readonly Vector2 ONE_X_HALF_Y_VEC = new Vector2(1f, 0.5f);
    public static readonly Vector2 ZERO_X_ONE_Y_VEC = new Vector2(0f, 1f);
    public static readonly Vector2 ZERO_X_HALF_Y_VEC = new Vector2(0f, 0.5f);

    /// <summary>
    /// Mobile builds split atlases into an ETC colour texture and a separate alpha texture.
    /// </summary>
    public static bool IsEnableEtcAtlas()
    {
        return Driver.isMobilePlatform;
    }

    /// <summary>
    /// A copy beside the original (same parent, local position, scale and name).
    /// </summary>
    public static GameObject Instantiate(GameObject original)
    {
        if (original == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(original);
        go.name = original.name;
        Transform src = original.transform;
        Transform dst = go.transform;
        dst.SetParent(src.parent, false);
        dst.localPosition = src.localPosition;
        dst.localRotation = src.localRotation;
        dst.localScale = src.localScale;
        return go;
    }

    public static T Instantiate<T>(T original) where T : Component
    {
        return original == null ? null : Instantiate(original.gameObject).GetComponent<T>();
    }

    /// <summary>
    /// Moves a UI element under parent, keeping its local layout, and puts it on the parent's layer.
    /// </summary>
    public static void SetParent(Transform child, Transform parent)
    {
        if (child == null)
        {
            return;
        }
        child.SetParent(parent, false);
        child.localScale = Vector3.one;
        if (parent != null)
        {
            child.gameObject.ApplyLayer(parent.gameObject.layer);
        }
    }

    /// <summary>
    /// Position of item's pivot in the local space of relativeTo.
    /// </summary>
    public static Vector2 GetRelativeRectPos(GameObject item, RectTransform relativeTo)
    {
        return GetRelativeRectPos(item == null ? null : item.transform, relativeTo);
    }

    public static Vector2 GetRelativeRectPos(Transform item, RectTransform relativeTo)
    {
        if (item == null || relativeTo == null)
        {
            return Vector2.zero;
        }
        Vector3 local = relativeTo.InverseTransformPoint(item.position);
        return new Vector2(local.x, local.y);
    }

    private static GameObject CreateUI(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            SetParent(go.transform, parent);
        }
        return go;
    }

    public static Image ShowSprite(ref GameObject go, string name, string atlas, string spriteName, Vector2 pos, bool isShow,
        RectTransformProp prop, Transform parent, bool nativeSize = true,
        Image.Type type = Image.Type.Simple, Image.FillMethod fillMethod = Image.FillMethod.Horizontal)
    {
        Sprite sprite = go == null && !isShow ? null : ResourceManager.LoadSprite(atlas, spriteName);
        return ShowSprite(ref go, name, sprite, pos, isShow, prop, parent, nativeSize, type, fillMethod);
    }

    /// <summary>
    /// Nothing is made while hidden. A null sprite leaves the current one.
    /// </summary>
    public static Image ShowSprite(ref GameObject go, string name, Sprite sprite, Vector2 pos, bool isShow,
        RectTransformProp prop, Transform parent, bool nativeSize = true,
        Image.Type type = Image.Type.Simple, Image.FillMethod fillMethod = Image.FillMethod.Horizontal)
    {
        if (go == null)
        {
            if (!isShow)
            {
                return null;
            }
            go = CreateUI(name, parent);
        }
        Image img = go.AddMissingComponent<Image>();
        img.type = type;
        img.fillMethod = fillMethod;
        if (sprite != null)
        {
            img.sprite = sprite;
            if (nativeSize)
            {
                img.SetNativeSize();
            }
        }
        if (prop != null)
        {
            prop.Apply(img.rectTransform);
        }
        img.rectTransform.anchoredPosition = pos;
        go.TrySetActive(isShow);
        return img;
    }

    /// <summary>
    /// A clickable area with no picture; the click callback is added once, when it is made.
    /// </summary>
    public static Image ShowBtn(ref GameObject go, string name, Vector2 pos, UGUIClickHandler.PointerEvetCallBackFunc onClick,
        bool isShow, RectTransformProp prop, Transform parent)
    {
        bool create = go == null && isShow;
        Image img = ShowSprite(ref go, name, (Sprite)null, pos, isShow, prop, parent, false);
        if (create)
        {
            img.color = new Color(1f, 1f, 1f, 0f);
            AddClick(go, onClick);
        }
        return img;
    }

    public static Image ShowBtn(ref GameObject go, string name, string atlas, string spriteName, Vector2 pos,
        UGUIClickHandler.PointerEvetCallBackFunc onClick, bool isShow, RectTransformProp prop, Transform parent)
    {
        bool create = go == null && isShow;
        Image img = ShowSprite(ref go, name, atlas, spriteName, pos, isShow, prop, parent);
        if (create)
        {
            AddClick(go, onClick);
        }
        return img;
    }

    private static void AddClick(GameObject go, UGUIClickHandler.PointerEvetCallBackFunc onClick)
    {
        if (onClick != null)
        {
            UGUIClickHandler.Get(go).onPointerClick += onClick;
        }
    }

    /// <summary>
    /// Nothing is made while hidden. With fitSize the rect takes the text's preferred size.
    /// </summary>
    public static Text ShowText(ref GameObject go, string msg, bool isShow, Vector2 pos, TextProp prop, Transform parent, bool fitSize = false)
    {
        if (go == null)
        {
            if (!isShow)
            {
                return null;
            }
            go = CreateUI("Text", parent);
        }
        Text txt = go.AddMissingComponent<Text>();
        if (txt.font == null)
        {
            txt.font = ResourceManager.LoadFont("Normal");
        }
        if (prop != null)
        {
            prop.Apply(txt);
        }
        txt.text = msg;
        txt.rectTransform.anchoredPosition = pos;
        if (fitSize)
        {
            txt.rectTransform.sizeDelta = new Vector2(txt.preferredWidth, txt.preferredHeight);
        }
        go.TrySetActive(isShow);
        return txt;
    }
}
