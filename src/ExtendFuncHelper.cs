using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extension helpers on engine objects, collections and strings. Traversal work is left to
/// GameObjectHelper; these are the call forms the game uses.
/// </summary>
public static class ExtendFuncHelper
{
    /// <summary>
    /// Visitor that answers whether the visit goes on into the visited object's children.
    /// </summary>
    public delegate bool CallBackBool<T>(T t);

    #region GameObject / Component

    public static void TrySetActive(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void TrySetActive(this Component com, bool active)
    {
        if (com != null)
        {
            TrySetActive(com.gameObject, active);
        }
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        T com = go.GetComponent<T>();
        if (com == null)
        {
            com = go.AddComponent<T>();
        }
        return com;
    }

    public static T AddMissingComponent<T>(this Component com) where T : Component
    {
        return com == null ? null : AddMissingComponent<T>(com.gameObject);
    }

    public static void DestroyComponent<T>(this GameObject go) where T : Component
    {
        if (go == null)
        {
            return;
        }
        T[] coms = go.GetComponents<T>();
        for (int i = 0; i < coms.Length; i++)
        {
            UnityEngine.Object.Destroy(coms[i]);
        }
    }

    public static RectTransform GetRectTransform(this GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        RectTransform rt = go.transform as RectTransform;
        if (rt == null)
        {
            rt = go.AddComponent<RectTransform>();
        }
        return rt;
    }

    public static RectTransform GetRectTransform(this Component com)
    {
        return com == null ? null : GetRectTransform(com.gameObject);
    }

    public static T GetComponentsByTraverse<T>(this GameObject go) where T : Component
    {
        return GameObjectHelper.GetComponentsByTraverse<T>(go);
    }

    public static bool IsInLayerMask(this GameObject go, int layerMask)
    {
        return go != null && ((1 << go.layer) & layerMask) != 0;
    }

    /// <summary>
    /// Sets the layer of go and of everything below it.
    /// </summary>
    public static void ApplyLayer(this GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform trans = go.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            ApplyLayer(trans.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Like ApplyLayer, but objects already on one of the kept layers keep it (their children are
    /// still visited).
    /// </summary>
    public static void ApplyChildrenLayer(this GameObject go, int layer, int[] keepLayers = null)
    {
        if (go == null)
        {
            return;
        }
        if (keepLayers == null || Array.IndexOf(keepLayers, go.layer) < 0)
        {
            go.layer = layer;
        }
        Transform trans = go.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            ApplyChildrenLayer(trans.GetChild(i).gameObject, layer, keepLayers);
        }
    }

    /// <summary>
    /// Puts newShader (or the shader named shaderPath when newShader is null) on the materials of
    /// the renderers of go, only on materials whose shader name is listed in matPath when the list
    /// is given. useLightProbes of each touched renderer is set to isUseLightMap.
    /// </summary>
    public static void ReplaceShader(this GameObject go, string shaderPath, ICollection<string> matPath, Shader newShader,
        bool isUseLightMap = false, bool includeChildren = true, bool includeInactive = false)
    {
        if (go == null)
        {
            return;
        }
        Shader shader = newShader;
        if (shader == null && !string.IsNullOrEmpty(shaderPath))
        {
            shader = Shader.Find(shaderPath);
        }
        if (shader == null)
        {
            return;
        }

        Renderer[] renderers = includeChildren ? go.GetComponentsInChildren<Renderer>(includeInactive) : go.GetComponents<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer r = renderers[i];
            Material[] mats = r.materials;
            for (int j = 0; j < mats.Length; j++)
            {
                Material mat = mats[j];
                if (mat == null)
                {
                    continue;
                }
                if (matPath != null && (mat.shader == null || !matPath.Contains(mat.shader.name)))
                {
                    continue;
                }
                mat.shader = shader;
            }
            r.useLightProbes = isUseLightMap;
        }
    }

    #endregion

    #region Transform

    public static void ResetLocal(this Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    /// <summary>
    /// Parents trans under parent (or to the root for null), at the given local position with no
    /// local rotation; the local scale is kept.
    /// </summary>
    public static void SetLocation(this Transform trans, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        if (trans == null)
        {
            return;
        }
        trans.SetParent(parent, false);
        trans.localPosition = new Vector3(x, y, z);
        trans.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Parents a UI element under parent at the anchored position (x, y) with scale one.
    /// </summary>
    public static void SetUILocation(this RectTransform rectTrans, Transform parent, float x = 0f, float y = 0f)
    {
        if (rectTrans == null)
        {
            return;
        }
        rectTrans.SetParent(parent, false);
        rectTrans.anchoredPosition = new Vector2(x, y);
        rectTrans.localScale = Vector3.one;
    }

    public static GameObject CreateChildIfNotExisted(this Transform trans, string name)
    {
        return GameObjectHelper.CreateChildIfNotExisted(trans, name);
    }

    public static Transform FindChildByTraverse(this Transform trans, string name, bool ignoreCase = false)
    {
        return GameObjectHelper.FindChildByTraverse(trans, name, ignoreCase);
    }

    /// <summary>
    /// A path lookup first, then a depth-first search of the whole subtree by name.
    /// </summary>
    public static Transform Find2(this Transform trans, string name, bool ignoreCase = false)
    {
        if (trans == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        Transform found = trans.Find(name);
        if (found == null)
        {
            found = GameObjectHelper.FindChildByTraverse(trans, name, ignoreCase);
        }
        return found;
    }

    public static void VisitChildByTraverse(this Transform trans, Action<GameObject> callBack, bool includeSelf = false)
    {
        if (trans == null || callBack == null)
        {
            return;
        }
        GameObjectHelper.VisitChildByTraverse(trans, callBack, includeSelf);
    }

    /// <summary>
    /// Depth-first, each object before its children.
    /// </summary>
    public static void VisitChild(this Transform trans, Action<GameObject> callBack, bool includeSelf = false)
    {
        VisitChildByTraverse(trans, callBack, includeSelf);
    }

    /// <summary>
    /// Depth-first; the children of an object are skipped when the callback returns false for it.
    /// </summary>
    public static void VisitChild(this Transform trans, CallBackBool<GameObject> callBack, bool includeSelf = false)
    {
        if (trans == null || callBack == null)
        {
            return;
        }
        if (includeSelf && !callBack(trans.gameObject))
        {
            return;
        }
        int count = trans.childCount;
        for (int i = 0; i < count; i++)
        {
            VisitChild(trans.GetChild(i), callBack, true);
        }
    }

    #endregion

    #region UI

    /// <summary>
    /// Sets the image's sprite (a non-sprite object counts as none); the image is only drawn when
    /// it has a sprite. Icons of typed items keep their aspect, and ORIGINAL takes the sprite's size.
    /// </summary>
    public static void SetSprite(this Image img, UnityEngine.Object sprite, string subType = "", SetSpriteType type = SetSpriteType.NORMAL)
    {
        if (img == null)
        {
            return;
        }
        Sprite sp = sprite as Sprite;
        img.sprite = sp;
        img.enabled = sp != null;
        if (sp == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(subType))
        {
            img.preserveAspect = true;
        }
        if (type == SetSpriteType.ORIGINAL)
        {
            img.SetNativeSize();
        }
    }

    #endregion

    #region Material

    public static void CopyPropFloatFrom(Material src, Material dest, string propName)
    {
        if (src != null && dest != null && src.HasProperty(propName))
        {
            dest.SetFloat(propName, src.GetFloat(propName));
        }
    }

    public static void CopyPropColorFrom(Material src, Material dest, string propName)
    {
        if (src != null && dest != null && src.HasProperty(propName))
        {
            dest.SetColor(propName, src.GetColor(propName));
        }
    }

    public static void CopyPropTexFrom(Material src, Material dest, string propName)
    {
        if (src != null && dest != null && src.HasProperty(propName))
        {
            dest.SetTexture(propName, src.GetTexture(propName));
        }
    }

    #endregion

    #region Data

    public static TValue GetValue<TKey, TValue>(IDictionary<TKey, TValue> dic, TKey key, TValue defaultValue)
    {
        TValue value;
        if (dic != null && key != null && dic.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// A string-keyed value read as TResult (e.g. a GameDefine entry as a string); a missing key or
    /// a value of another type gives defaultValue.
    /// </summary>
    public static TResult GetValue<TResult, TValue>(IDictionary<string, TValue> dic, string key, TResult defaultValue)
    {
        TValue value;
        if (dic != null && key != null && dic.TryGetValue(key, out value) && value is TResult)
        {
            return (TResult)(object)value;
        }
        return defaultValue;
    }

    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static bool NullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static bool IsNullOrEmpty<T>(this ICollection<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static int IndexOf<T>(T[] arr, T value)
    {
        return arr == null ? -1 : Array.IndexOf(arr, value);
    }

    public static T[] ToArray<T>(IEnumerable<T> items)
    {
        return items == null ? new T[0] : new List<T>(items).ToArray();
    }

    public static string ToStr<T>(this IEnumerable<T> items, string separator)
    {
        if (items == null)
        {
            return "";
        }
        StringBuilder sb = new StringBuilder();
        foreach (T item in items)
        {
            if (sb.Length > 0)
            {
                sb.Append(separator);
            }
            sb.Append(item);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A colour from table channels on the 0-255 scale (r, g, b and an optional a), kept on that
    /// scale: a missing alpha, or a short array, counts as 255.
    /// </summary>
    public static Color toColor(this float[] rgba)
    {
        if (rgba == null || rgba.Length < 3)
        {
            return new Color(255f, 255f, 255f, 255f);
        }
        return new Color(rgba[0], rgba[1], rgba[2], rgba.Length > 3 ? rgba[3] : 255f);
    }

    public static string ToStr(Vector3 v, string separator)
    {
        return v.x + separator + v.y + separator + v.z;
    }

    public static string ToStrFloat(float value)
    {
        return value.ToString("F3");
    }

    public static string ToStrFloat(Vector3 v)
    {
        return string.Format("({0:F3}, {1:F3}, {2:F3})", v.x, v.y, v.z);
    }

    /// <summary>
    /// Turn around the y axis from the direction from to the direction to, in degrees from 0 to 360,
    /// clockwise seen from above (the sense of a positive y Euler angle).
    /// </summary>
    public static float Angle2(Vector3 from, Vector3 to)
    {
        from.y = 0f;
        to.y = 0f;
        float angle = Vector3.Angle(from, to);
        if (Vector3.Cross(from, to).y < 0f)
        {
            angle = 360f - angle;
        }
        return angle;
    }

    #endregion
}
