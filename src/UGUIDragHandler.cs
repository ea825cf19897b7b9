using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag events of a UI object for code (eventData.delta is the move since the last one); Get adds
/// the handler once per object.
/// </summary>
public class UGUIDragHandler : MonoBehaviour, IDragHandler
{
    public event UGUIClickHandler.PointerEvetCallBackFunc onDrag;

    public static UGUIDragHandler Get(GameObject go)
    {
        UGUIDragHandler handler = go.GetComponent<UGUIDragHandler>();
        if (handler == null)
            handler = go.AddComponent<UGUIDragHandler>();
        return handler;
    }

    public static UGUIDragHandler Get(Transform tran)
    {
        return Get(tran.gameObject);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
            onDrag(gameObject, eventData);
    }
}
