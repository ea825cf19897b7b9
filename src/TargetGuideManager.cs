/*
 * Runs every frame but does nothing unless a PanelBattle is open and has a targetGuide.
 * FindNearestEnemy picks the closest living enemy by squared distance over WorldManager's players.
 * Update then measures the flat angle between the local player's facing and that enemy, and either
 * hides the arrow or rotates it about Z by that angle.
 */
using UnityEngine;

/// <summary>
/// Turns the battle panel's target-guide arrow towards the nearest living enemy when that enemy is
/// outside the local player's field of view, and hides it otherwise.
/// </summary>
public class TargetGuideManager : MonoBehaviour
{
    /// <summary>
    /// An enemy within this many degrees either side of the facing counts as in view.
    /// </summary>
    private const float VIEW_HALF_ANGLE = 45f;

    private void Update()
    {
        PanelBattle panel = UIManager.IsOpen<PanelBattle>() ? UIManager.GetPanel<PanelBattle>() : null;
        Transform arrow = panel != null ? panel.targetGuide : null;
        if (arrow == null)
        {
            return;
        }
        BasePlayer target = FindNearestEnemy();
        // MainPlayer.singleton is dereferenced here unchecked. FindNearestEnemy already returns
        // null when it is missing, so the target test short-circuits first.
        if (target == null || MainPlayer.singleton.transform == null || target.transform == null)
        {
            arrow.gameObject.TrySetActive(false);
            return;
        }
        Vector3 toTarget = target.transform.position - MainPlayer.singleton.transform.position;
        Vector3 forward = MainPlayer.singleton.transform.forward;
        // Uses x and z only, so height does not count. Vector2.Angle is unsigned (0..180), so the
        // side of the enemy comes from the next line.
        float angle = Vector2.Angle(new Vector2(forward.x, forward.z), new Vector2(toTarget.x, toTarget.z));
        // Sign of the turn. Facing +z, an enemy at +x gives side -1 and an arrow Z of -90; an
        // enemy at -x gives side +1 and Z of +90.
        float side = forward.x * toTarget.z - forward.z * toTarget.x;
        if (angle <= VIEW_HALF_ANGLE)
        {
            arrow.gameObject.TrySetActive(false);
            return;
        }
        arrow.gameObject.TrySetActive(true);
        arrow.localEulerAngles = new Vector3(0f, 0f, side >= 0f ? angle : -angle);
    }

    private static BasePlayer FindNearestEnemy()
    {
        MainPlayer me = MainPlayer.singleton;
        if (me == null || !me.isAlive || me.transform == null || WorldManager.singleton == null)
        {
            return null;
        }
        BasePlayer nearest = null;
        float best = float.MaxValue;
        foreach (BasePlayer player in WorldManager.singleton.allPlayer.Values)
        {
            // Skips empty entries, the local player, the dead, players without a transform and
            // anyone IsEnemy rejects.
            if (player == null || player == me || !player.isAlive || player.transform == null || !me.IsEnemy(player))
            {
                continue;
            }
            // Squared distance gives the same ordering as distance without a square root. A tie
            // keeps the player met first.
            float distance = (player.transform.position - me.transform.position).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                nearest = player;
            }
        }
        return nearest;
    }
}
