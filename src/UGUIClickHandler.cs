using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click events of a UI object for code. Get adds the handler once per object; a click plays the
/// UI sound named in Get, if any, and calls onPointerClick.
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
        if (onPointerClick == null)
            return;
        if (!string.IsNullOrEmpty(m_sound))
            AudioManager.PlayUISound(m_sound);
        onPointerClick(gameObject, eventData);
    }

    public void RemoveAllHandler()
    {
        onPointerClick = null;
    }
}
