/*
 * Builds a grenade's area damage report on the firing main player's client and sends it. It
 * includes every attackable player whose distance from the explosion lies between the configured
 * minimum and maximum radii, with no cap on the count. FixedUpdate points the grenade along its
 * velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonoBulletGrenade : MonoBulletBase
{
    protected override void DoDamage()
    {
        if (!m_isMainPlayer)
        {
            return;
        }
        List<p_hitg_info_toc> attackList = new List<p_hitg_info_toc>();
        Dictionary<int, BasePlayer> players = WorldManager.singleton.allPlayer;
        Vector3 explorePoint = m_explorePoint;
        foreach (var kvp in players)
        {
            BasePlayer player = kvp.Value;
            if (!WeaponBase.CanAttack(player))
            {
                continue;
            }
            // Squared distances are compared with squared radii. With DamageMinR 0 and DamageMaxR
            // 4, a player 3 away gives 9, which is at most 16 and is included.
            float distance = (player.position - explorePoint).sqrMagnitude;
            if (distance <= m_cb.DamageMaxR * m_cb.DamageMaxR && distance >= m_cb.DamageMinR * m_cb.DamageMinR)
            {
                p_hitg_info_toc hitInfo2 = new p_hitg_info_toc();
                hitInfo2.id = player.PlayerId;
                hitInfo2.pos = player.position;
                attackList.Add(hitInfo2);
            }
        }
        // The report is sent even when no player is in range.
        NetLayer.Send(new tos_fight_fireg()
        {
            fromPos = explorePoint,
            hitList = attackList.ToArray(),
            index = m_bullet.bulletIndex,
            firePos = m_playerFirePos
        });
    }

    protected override void FixedUpdate()
    {
        if (!m_bStarted)
        {
            return;
        }
        base.FixedUpdate();
        var tmp = Vector3.Normalize(m_rd.velocity);
        if (tmp != Vector3.zero)
        {
            m_trans.forward = tmp;
        }
    }
}
