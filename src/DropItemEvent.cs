/*
 * Sits on each loaded drop object and turns trigger contacts into dispatcher events. When a
 * CharacterController on the main-player layer enters or leaves the sphere trigger, it dispatches
 * the enter or leave event with the owning DropItem. It remembers the entering object, so
 * disabling the component, as DropItem.Release does, still reports a leave for a player who was
 * inside.
 */
using UnityEngine;

public class DropItemEvent : MonoBehaviour
{
    private DropItem m_ownerDropItem;

    private bool isEnter = false;

    private GameObject m_go;

    void OnTriggerEnter(Collider other)
    {
        GameObject go = other.gameObject;

        if (go.layer == LayerMask.NameToLayer(GameSetting.LAYER_NAME_MAIN_PLAYER))
        {
             if (other is CharacterController)
            {
                m_go = go;
                GameDispatcher.Dispatch<GameObject, DropItem>("dropitem_gameobject_enter_pick_up_distance", m_go, m_ownerDropItem);
                isEnter = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        GameObject go = other.gameObject;
        if (go.layer == LayerMask.NameToLayer(GameSetting.LAYER_NAME_MAIN_PLAYER))
        {
            if (other is CharacterController)
            {
                //主角离开掉落物的拾取范围
                GameDispatcher.Dispatch<GameObject, DropItem>("dropitem_gameobject_leave_pick_up_distance", go, m_ownerDropItem);
                isEnter = false;
            }
        }
    }

    void OnDisable()
    {
        // isEnter guarantees m_go was set by OnTriggerEnter. Without this leave event, the manager
        // would keep a pooled item as pickable.
        if (isEnter && m_go.layer == LayerMask.NameToLayer(GameSetting.LAYER_NAME_MAIN_PLAYER))
        {
            if (m_go.GetComponent<Collider>() is CharacterController)
            {
                GameDispatcher.Dispatch<GameObject, DropItem>("dropitem_gameobject_leave_pick_up_distance", m_go, m_ownerDropItem);
            }
        }
        isEnter = false;
    }

    public void SetDropItem(DropItem dropItem)
    {
        m_ownerDropItem = dropItem;
    }
}
