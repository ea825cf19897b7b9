/*
 * Rebroadcasts Unity trigger enter, exit and stay on this object as GameDispatcher events. Each
 * event carries this object, the other collider's object and the type and id fields, so listeners
 * can tell which point fired.
 */
using UnityEngine;

public class PointTriggerEvent : MonoBehaviour
{
    public string type = "";
    public int id = 0;      //如果同一个类型里有大于1个以上的轨迹，就需要区分不同的轨迹
    void OnTriggerEnter(Collider other)
    {
        GameObject pointTrigger = gameObject;
        GameObject triggerPlayer = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject, string, int>(GameEvent.GAME_OBJ_ENTER_BURST_POINT, pointTrigger, triggerPlayer, type, id);
    }

    void OnTriggerExit(Collider other)
    {
        GameObject pointTrigger = gameObject;
        GameObject triggerPlayer = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject, string, int>(GameEvent.GAME_OBJ_LEAVE_BURST_POINT, pointTrigger, triggerPlayer, type, id);
    }

    /// <summary>
    /// Unity calls this on each physics step while the overlap lasts, so the stay event repeats for
    /// as long as the object remains inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        GameObject pointTrigger = gameObject;
        GameObject triggerPlayer = other.gameObject;
        GameDispatcher.Dispatch<GameObject, GameObject, string, int>(GameEvent.GAME_OBJ_STAYIN_BURST_POINT, pointTrigger, triggerPlayer, type, id);
    }

}
