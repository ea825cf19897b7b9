/*
 * Fires callbacks when the main player's CharacterController enters or leaves a sphere trigger
 * added by Init. Awake limits the trigger layer so that it collides only with the main player
 * layer.
 */
using UnityEngine;
using System;

public class MainPlayerColliderTrigger : MonoBehaviour 
{
    private Action<float> m_enterCallBack;
    private Action m_exitCallBack;
    private float m_timeCd;
    void Awake()
    {
        // Covers all 32 Unity layers, ignoring every pairing of the trigger layer except the one
        // with the main player layer.
        for (int i = 0; i <= 31; i++)
        {
            Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_MAINPLAYER_TRIGGER, i, !(i == GameSetting.LAYER_VALUE_MAIN_PLAYER));
        }
    }
    /// <summary>
    /// Reuses an existing SphereCollider if there is one. The time value is stored and passed to
    /// the enter callback on every entry.
    /// </summary>
    public void Init(float triggerRadius, Action<float> enterCallBack, Action exitCallBack, float time)
    {
        m_enterCallBack = enterCallBack;
        m_exitCallBack = exitCallBack;

        SphereCollider triggerCollider = gameObject.AddMissingComponent<SphereCollider>();
        triggerCollider.isTrigger = true;
        triggerCollider.radius = triggerRadius;
        m_timeCd = time; 
    }

    void OnTriggerEnter(Collider collider)
    {
        // Requiring a CharacterController keeps other colliders on the main player layer from
        // firing the callback.
        if(m_enterCallBack != null && collider.gameObject.layer == GameSetting.LAYER_VALUE_MAIN_PLAYER && collider is CharacterController)
        {
            m_enterCallBack(m_timeCd);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (m_exitCallBack != null && collider.gameObject.layer == GameSetting.LAYER_VALUE_MAIN_PLAYER && collider is CharacterController)
        {
            m_exitCallBack();
        }
    }

}
