/*
 * Launches a projectile whose param overrides the flight time rather than the speed. The launch
 * speed is derived from the distance to the raycast hit, so the projectile arrives in that time.
 * The prediction runs for every projectile, whatever its Resilient setting, and the force is
 * applied afterwards with the derived speed.
 */
using UnityEngine;

public class MonoBulletProjectile : MonoBulletBase
{
    public override void Fire(Vector3 startPos, Vector3 startRot, Vector3 fireDir, ConfigItemBulletLine cb, BasePlayer player, object param = null)
    {
        InitFire(startPos, startRot, fireDir, cb, player);
        m_speed = m_cb.Speed;

        float flyTime = m_cb.FlyTime;
        if (param != null)
        {
            // 拉弦欲射击，修正速度
            if (param is float && (float)param > 0)
            {
                flyTime = (float)param;
            }
        }
        CheckFire(startPos, fireDir, flyTime);
    }

    /// <summary>
    /// The third argument holds a flight time here. Example: a hit 30 away with flyTime 1.5 gives
    /// speed 20. Without a hit, the configured speed is kept and the status stays STATUS_FLY.
    /// </summary>
    protected override void CheckFire(Vector3 startPos, Vector3 fireDir, float flyTime)
    {
        float speed = m_speed;
        Ray shootRay = new Ray(startPos, fireDir.normalized);
        RaycastHit hitInfo;
        if (GetExploreInfo(shootRay, 1000.0f, out hitInfo))
        {
            m_explorePoint = hitInfo.point;
            speed = Vector3.Distance(shootRay.origin, m_explorePoint) / flyTime;
            if (m_cb.Gravity == 0)
            {
                m_fLineraflightExploreTime = flyTime;
                m_strStatus = STATUS_LINERAFLIGHT;
            }
            else
            {
                // For example, Gravity 9.8 and flyTime 1 aim the second ray 4.9 below the first
                // hit. The explode time is then that hit's distance divided by the derived speed.
                Vector3 dropOff = new Vector3(0, 0.5f * m_cb.Gravity * flyTime * flyTime, 0);
                Vector3 endPoint = m_explorePoint - dropOff;
                shootRay = new Ray(startPos, (endPoint - startPos).normalized);
                if (GetExploreInfo(shootRay, 1000.0f, out hitInfo))
                {
                    m_explorePoint = hitInfo.point;
                    m_fLineraflightExploreTime = Vector3.Distance(shootRay.origin, m_explorePoint) / speed;
                    m_strStatus = STATUS_LINERAFLIGHT;
                }
            }
        }
        // The force uses the speed derived from the first hit, so it has to come after the
        // prediction.
        if (!m_cb.Penetrable)
        {
            AddForce(speed, startPos, fireDir);
        }
    }
}
