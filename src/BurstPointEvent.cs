/*
 * Forwards this object's trigger contacts as dispatcher events, passing this object first and the
 * other object second.
 */
using UnityEngine;

public class BurstPointEvent : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        GameObject gameObject = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject>("game_obj_enter_burst_point", base.gameObject, gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        GameObject gameObject = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject>("game_obj_leave_burst_point", base.gameObject, gameObject);
    }

    /// <summary>
    /// Fires on every physics step while the objects overlap, so listeners get this event
    /// repeatedly.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject gameObject = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject>("game_obj_stayin_burst_point", base.gameObject, gameObject);
    }
}
