/*
 * Moves the GameObject in a straight line at constant speed toward a target position, on all three
 * axes or on X and Z only, then invokes an optional callback. A Tween call turns the distance and
 * duration into per-axis speeds and arms m_bUpdate. Update then steps the cached transform each
 * frame until an axis reaches its target.
 */
using System;
using UnityEngine;

public class FPSTween : MonoBehaviour {

    private Transform m_trans = null;
    /// <summary>
    /// Cleared on arrival, on a zero-distance tween and by OnDisable; OnDisable stops the motion
    /// without calling the callback.
    /// </summary>
    private bool m_bUpdate = false;
    private System.Action m_completeCallBack;
    private float m_targetX = 0f;
    private float m_targetY = 0f;
    private float m_targetZ = 0f;
    /// <summary>
    /// Speeds are in units per second, and their signs tell Update and ClampSpeed which side of the
    /// target counts as reached.
    /// </summary>
    private float m_speedX = 0f;
    private float m_speedY = 0f;
    private float m_speedZ = 0f;

    private void Awake() {
        m_trans = transform;
    }

    private void OnDisable() {
        m_bUpdate = false;
    }

    public static FPSTween GetTweenPosition(GameObject go) {
        if (go == null) {
            return null;
        }

        FPSTween twp = go.GetComponent<FPSTween>();
        if (twp == null) {
            twp = go.AddComponent<FPSTween>();
        }
        return twp;
    }

    public void TweenPosition(float duration, float targetX, float targetY, float targetZ, System.Action callBack = null) {
        m_targetX = targetX;
        m_targetY = targetY;
        m_targetZ = targetZ;
        m_completeCallBack = callBack;
        Vector3 v3 = m_trans.position;
        if (duration <= 0f) {
            m_speedX = targetX - v3.x;
            m_speedY = targetY - v3.y;
            m_speedZ = targetZ - v3.z;
        } else {
            // For example, moving from x = 0 to 10 over a duration of 2 gives a speed of 5 per
            // second.
            m_speedX = (targetX - v3.x) / duration;
            m_speedY = (targetY - v3.y) / duration;
            m_speedZ = (targetZ - v3.z) / duration;
        }
        // If the object is already at the target, nothing starts and the callback never fires.
        if (m_speedX == 0 && m_speedY == 0 && m_speedZ == 0) {
            m_bUpdate = false;
            return;
        }

        m_bUpdate = true;
    }

    public void TweenPositionXZ(float duration, float targetX, float targetZ, System.Action callBack = null) {
        m_targetX = targetX;
        // Y speed is zero, so no Y check in Update fires and ClampSpeed returns zero for Y.
        m_targetY = float.MaxValue;
        m_targetZ = targetZ;
        m_completeCallBack = callBack;
        Vector3 v3 = m_trans.position;
        if (duration <= 0f) {
            m_speedX = targetX - v3.x;
            m_speedY = 0f;
            m_speedZ = targetZ - v3.z;
        } else {
            m_speedX = (targetX - v3.x) / duration;
            m_speedY = 0f;
            m_speedZ = (targetZ - v3.z) / duration;
        }
        if (m_speedX == 0 && m_speedZ == 0) {
            m_bUpdate = false;
            return;
        }

        m_bUpdate = true;
    }
    /// <summary>
    /// Shortens a step that would cross the target so it lands exactly on it: value 9.95, step 0.1
    /// and target 10 give 0.05.
    /// </summary>
    private float ClampSpeed(float speed, float value, float targetValue) {
        if (speed > 0) {
            if (value <= targetValue && value + speed >= targetValue) {
                speed = targetValue - value;
            }
        } else if (speed < 0) {
            if (value >= targetValue && value + speed <= targetValue) {
                speed = targetValue - value;
            }
        }
        return speed;
    }
    private void Update() {
        if (!m_bUpdate) {
            return;
        }

        Vector3 v3 = m_trans.position;
        // Any one axis at or past its target ends the tween, so the callback runs on the frame
        // after the clamped step lands.
        if ((m_speedX > 0 && v3.x >= m_targetX) || (m_speedX < 0 && v3.x <= m_targetX) ||
            (m_speedY > 0 && v3.y >= m_targetY) || (m_speedY < 0 && v3.y <= m_targetY) ||
            (m_speedZ > 0 && v3.z >= m_targetZ) || (m_speedZ < 0 && v3.z <= m_targetZ)
            ) {
            m_bUpdate = false;
            if (m_completeCallBack != null) {
                m_completeCallBack();
            }

            return;
        }
        float curSpeedX = ClampSpeed(m_speedX * Time.smoothDeltaTime, v3.x, m_targetX);
        float curSpeedY = ClampSpeed(m_speedY * Time.smoothDeltaTime, v3.y, m_targetY);
        float curSpeedZ = ClampSpeed(m_speedZ * Time.smoothDeltaTime, v3.z, m_targetZ);

        Vector3 v3Speed = new Vector3(curSpeedX, curSpeedY, curSpeedZ);
        m_trans.position = v3 + v3Speed;
    }
}
