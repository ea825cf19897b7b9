using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click events of a UI object for code. Get adds the handler once per object; a click plays the
/// UI sound named in Get, if any, and calls onPointerClick; a Lua UI_Click_Before hook that
/// returns true stops the click.
/// </summary>
public class UGUIClickHandler : MonoBehaviour, IPointerClickHandler
{
    public delegate void PointerEvetCallBackFunc(GameObject target, PointerEventData eventData);

    public event PointerEvetCallBackFunc onPointerClick;

    private string m_sound;

    public static UGUIClickHandler Get(GameObject go)
    {
        UGUIClickHandler handler = go.GetComponent<UGUIClickHandler>();
        if (handler == null)
            handler = go.AddComponent<UGUIClickHandler>();
        return handler;
    }

    public static UGUIClickHandler Get(GameObject go, string sound)
    {
        UGUIClickHandler handler = Get(go);
        handler.m_sound = sound;
        return handler;
    }

    public static UGUIClickHandler Get(Transform tran)
    {
        return Get(tran.gameObject);
    }

    public static UGUIClickHandler Get(Transform tran, string sound)
    {
        return Get(tran.gameObject, sound);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onPointerClick == null || LuaHook.CheckHook(HookType.UI_Click_Before, 0, gameObject))
            return;
        if (!string.IsNullOrEmpty(m_sound))
            AudioManager.PlayUISound(m_sound);
        onPointerClick(gameObject, eventData);
        LuaHook.CheckHook(HookType.UI_Click_After, 0, gameObject);
    }

    public void RemoveAllHandler()
    {
        onPointerClick = null;
    }
}
