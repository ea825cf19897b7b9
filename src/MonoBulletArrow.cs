/*
 * Fires an arrow using the base bullet. Fire sets four scene collider switches for the main
 * player, applies an optional positive speed override, launches the rigidbody unless the bullet is
 * penetrable, and then predicts the impact along the aim ray. Explode reverses those collider
 * switches and then runs the base explosion. The base Explode calls DoDamage, which builds a hit
 * list and sends it to the server. That list holds either the one character struck or every
 * attackable player in a ring around the impact point. FixedUpdate keeps the arrow pointing along
 * its velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonoBulletArrow : MonoBulletBase
{
    /// <summary>
    /// DoDamage sets this back to zero after it sends the hit report.
    /// </summary>
    public int startFrame = 0;

    public override void Fire(Vector3 startPos, Vector3 startRot, Vector3 fireDir, ConfigItemBulletLine cb, BasePlayer player, object param = null)
    {
        // The four switches here are set to the opposite of those in Explode, so each main-player
        // arrow has to reach Explode to restore them.
        if (m_isMainPlayer)
        {
            WorldManager.singleton.DisanbleTeamMateCollider(false);
            WorldManager.singleton.EnableRoleBodyPartCollider(true);
            WorldManager.singleton.EnableRoleBigCollider(false);
            WorldManager.singleton.EnableRoleBodyTrigger(false);
        }
        InitFire(startPos, startRot, fireDir, cb, player);
        m_speed = m_cb.Speed;
        // Only a boxed float greater than zero replaces the configured speed. A boxed int, zero or
        // a negative value keeps m_cb.Speed. For example, param 40f gives m_speed 40.
        if (param != null)
        {
            // 拉弦欲射击，修正速度
            if (param is float && (float)param > 0)
            {
                m_speed = (float)param;
            }
        }

        // Penetrable arrows get no rigidbody force. The base FixedUpdate moves them by position
        // along m_fireDir instead.
        if (!m_cb.Penetrable)
        {
            AddForce(m_speed, startPos, fireDir);
        }
        // The rigidbody has already been launched from the original startPos along fireDir. Only
        // the impact prediction in CheckFire follows the camera aim ray.
        if (m_isMainPlayer)
        {
            Ray ray = AutoAim.CurAimRay;
            startPos = ray.origin;
            fireDir = AutoAim.CurAimRay.direction;
        }
        CheckFire(startPos, fireDir, m_speed);
    }

    protected override void Explode()
    {
        if (m_isMainPlayer)
        {
            WorldManager.singleton.DisanbleTeamMateCollider(true);
            WorldManager.singleton.EnableRoleBodyPartCollider(false);
            WorldManager.singleton.EnableRoleBigCollider(true);
            WorldManager.singleton.EnableRoleBodyTrigger(true);
        }
        base.Explode();
    }

    protected override void DoDamage()
    {
        // Only the firing main player's client builds and sends the hit report. Other clients
        // still run the effects in Explode.
        if (!m_isMainPlayer)
        {
            return;
        }
        List<p_bowhit_info_toc> attackList = new List<p_bowhit_info_toc>();
        Dictionary<int, BasePlayer> players = WorldManager.singleton.allPlayer;
        Vector3 explorePoint = m_explorePoint;

        // A DamageMaxR of zero marks a single-target arrow. Any positive radius takes the area
        // branch below.
        if (m_cb.DamageMaxR == 0.0f) // 命中一角色
        {
            // No collider is recorded when the arrow exploded on a timer, for example at the end
            // of linear flight. The probe starts 0.3 back along the flight direction and runs 0.6,
            // so it covers 0.3 on either side of the impact point.
            if (m_lastHitCollider == null)
            {
                Vector3 dir = (m_explorePoint - m_startPos).normalized;
                Ray shootRay = new Ray(m_explorePoint - dir * 0.3f, dir);
                RaycastHit hitInfo = new RaycastHit();
                if (!GetExploreInfo(shootRay, 0.6f, out hitInfo))
                {
                    return;
                }
                m_lastHitCollider = hitInfo.collider;
            }
            GameObject go = m_lastHitCollider.gameObject;
            // A non-player hit dispatches the event and returns before the network send, so no
            // report goes out for this shot.
            if (!LayerUtil.IsPlayerLayer(go.layer))
            {
                GameDispatcher.Dispatch("mainplayer_wrong_atk");
                return;
            }
            // The collider belongs to a body part. The player is looked up by the hash code of
            // that part's hierarchy root, falling back to the part itself.
            Transform tRole = go.transform.root;
            GameObject goRole = go;
            if (tRole != null)
            {
                goRole = tRole.gameObject;
            }
            int hashGo = goRole.GetHashCode();
            BasePlayer player = WorldManager.singleton.GetPlayerWithGOHash(hashGo);
            if (player == null)
            {
                return;
            }
            if (!WeaponBase.CanAttack(player))
            {
                return;
            }
            // The body part ID is taken from the name of the struck collider's object, not from
            // its layer.
            int bodyPartID = BasePlayer.GetBodyPartID(go.name);
			
            Logger.Log("击中人物:"+player.PlayerName + "   击中部位名字:" + go.name + "   部位ID:" + bodyPartID);
			
            p_bowhit_info_toc hitInfo2 = new p_bowhit_info_toc();
            hitInfo2.id = player.PlayerId;
            hitInfo2.pos = player.position;
            hitInfo2.bodyPart = bodyPartID;
            attackList.Add(hitInfo2);
        }
        else
        {
            // maxHitCount stays 0 without a main player or weapon. Because the cap is checked
            // after each Add, a cap of 0 still reports the first player found, then stops.
            int maxHitCount = 0;
            if (MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null)
            {
                maxHitCount = MainPlayer.singleton.curWeapon.weaponConfigLine.MaxHitCount;
            }
            foreach (var kvp in players)
            {
                BasePlayer player = kvp.Value;
                if (!WeaponBase.CanAttack(player))
                {
                    continue;
                }
                // Squared distances are compared with squared radii. With DamageMinR 1 and
                // DamageMaxR 5, a player 3 away gives 9, which lies within [1, 25].
                float distance = (player.position - explorePoint).sqrMagnitude;
                if (distance <= m_cb.DamageMaxR * m_cb.DamageMaxR && distance >= m_cb.DamageMinR * m_cb.DamageMinR)
                {
                    p_bowhit_info_toc hitInfo2 = new p_bowhit_info_toc();
                    hitInfo2.id = player.PlayerId;
                    hitInfo2.pos = player.position;
                    hitInfo2.bodyPart = 0;
                    attackList.Add(hitInfo2);

                    // For example, with MaxHitCount 3 the loop breaks right after the third player
                    // in range is added. Dictionary order decides which players those are.
                    if (attackList.Count >= maxHitCount)
                    {
                        break;
                    }
                }
            }
        }
        // In the area branch the report is sent even when the list is empty. fromPos is the impact
        // point, and firePos is where the player stood at launch.
        NetLayer.Send(new tos_fight_bowfire()
        {
            fromPos = explorePoint,
            hitList = attackList.ToArray(),
            index = m_bullet.bulletIndex,
            firePos = m_playerFirePos
        });
        startFrame = 0;
    }

    protected override void FixedUpdate()
    {
        if (!m_bStarted)
        {
            return;
        }
        base.FixedUpdate();
        // Normalizing a zero velocity gives a zero vector, and then the current rotation is kept.
        // This happens, for example, while the body is kinematic.
        var tmp = Vector3.Normalize(m_rd.velocity);
        if (tmp != Vector3.zero)
        {
            m_trans.forward = tmp;
        }
    }
}
