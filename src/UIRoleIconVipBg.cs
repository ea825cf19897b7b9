/*
 * Gives an icon object a child image named "vipBgFrame" with a fixed sprite. Get returns the
 * component on the object, adding it if it is missing. SetVipInfo creates the child on its first
 * call and reactivates it on later calls, then resets its local placement each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoleIconVipBg : MonoBehaviour
{
    public static UIRoleIconVipBg Get(GameObject go)
    {
        UIRoleIconVipBg _Component = go.GetComponent<UIRoleIconVipBg>();
        if (_Component == null)
        {
            _Component = go.AddComponent<UIRoleIconVipBg>();
        }
        return _Component;
    }

    public void SetVipInfo(int lv)
    {
        string frame_name = "vipBgFrame";

        GameObject vipbg_frame;
        Image vipbg_image;

        // The first call creates the frame, and later calls find it by name and reactivate it.
        if (gameObject.transform.Find("vipBgFrame") == null)
        {
            vipbg_frame = new GameObject(frame_name);
            vipbg_frame.transform.SetParent(gameObject.transform);

            vipbg_image = vipbg_frame.AddComponent<Image>();
            vipbg_image.SetSprite(ResourceManager.LoadSprite("Common", "partSubIcon"));
            vipbg_image.SetNativeSize();
        }
        else
        {
            vipbg_frame = gameObject.transform.Find(frame_name).gameObject;
            vipbg_image = vipbg_frame.GetComponent<Image>();

            gameObject.transform.Find(frame_name).gameObject.TrySetActive(true);

        }

        // SetParent above keeps the world position, so position, scale and rotation are reset
        // here. This puts the frame at its anchor with unit scale and no rotation on every call.
        RectTransform rectt = vipbg_image.rectTransform;
        rectt.anchoredPosition3D = Vector3.zero;
        rectt.localScale = Vector3.one;
        vipbg_image.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
}
