/*
 * Passes presses and releases on a UI object to code through two events; Get finds the object's
 * handler or adds one, so all subscribers of that object share one component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Press and release events of a UI object for code; Get adds the handler once per object.
/// </summary>
public class UGUIUpDownHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public event UGUIClickHandler.PointerEvetCallBackFunc onPointerDown;
    public event UGUIClickHandler.PointerEvetCallBackFunc onPointerUp;

    public static UGUIUpDownHandler Get(GameObject go)
    {
        UGUIUpDownHandler handler = go.GetComponent<UGUIUpDownHandler>();
        // Added only when missing, so repeated Get calls never stack handlers on one object.
        if (handler == null)
            handler = go.AddComponent<UGUIUpDownHandler>();
        return handler;
    }

    public static UGUIUpDownHandler Get(Transform tran)
    {
        return Get(tran.gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press with no subscriber is dropped.
        if (onPointerDown != null)
            onPointerDown(gameObject, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
            onPointerUp(gameObject, eventData);
    }
}
