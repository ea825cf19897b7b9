/*
 * Hands out bullet indices and puts weapon models in a player's right hand, reusing hidden models
 * from a pool keyed by model name before loading new ones. AttachProjectile registers a Projectile
 * as active, then attaches a pooled model at once or a loaded one on a later frame. DeactiveItem
 * detaches the model, restores its scale and pushes it back into the pool. Release destroys every
 * active and pooled model and resets the index. A late load uses membership in the active list to
 * tell whether its projectile is still wanted.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items a monster holds before throwing them (a weapon's model in its right hand), and the running
/// index every thrown bullet and its attack message share.
/// </summary>
public static class ProjectileManager
{
    private static int s_bulletIndex;
    private static readonly Dictionary<string, Stack<GameObject>> s_pool = new Dictionary<string, Stack<GameObject>>();
    private static readonly List<Projectile> s_active = new List<Projectile>();

    /// <summary>
    /// The next bullet index, 1 upwards, wrapping before int overflow.
    /// </summary>
    public static int GetNextBulletIndex()
    {
        // Example: from int.MaxValue - 2 the next call returns int.MaxValue - 1, and the call
        // after that returns 1, so the index never reaches int.MaxValue or turns negative.
        s_bulletIndex = s_bulletIndex >= int.MaxValue - 1 ? 1 : s_bulletIndex + 1;
        return s_bulletIndex;
    }

    /// <summary>
    /// Puts the weapon's model in the player's right hand (loaded if not pooled); the projectile's
    /// callback runs once the model is there.
    /// </summary>
    public static Projectile AttachProjectile(BasePlayer player, int weaponId)
    {
        ConfigItemWeaponLine wl = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(weaponId);
        if (player == null || wl == null)
        {
            return null;
        }
        Projectile projectile = new Projectile();
        projectile.wl = wl;
        // Added before the load starts, so the load callback can tell whether DeactiveItem or
        // Release dropped the projectile in the meantime.
        s_active.Add(projectile);

        GameObject pooled = Take(wl.OPModel);
        if (pooled != null)
        {
            // DeactiveItem restored this scale when it pooled the model, so the model is recorded
            // at its default scale again.
            projectile.defalutScale = pooled.transform.localScale;
            Attach(projectile, player, pooled);
            return projectile;
        }
        ResourceManager.LoadBattlePrefab(PathHelper.GetWeaponPrefabPath(wl.OPModel), (GameObject go, uint crc) =>
        {
            // When the load fails, the projectile leaves the active list and never gets a model.
            if (go == null)
            {
                s_active.Remove(projectile);
                return;
            }
            // The projectile was deactivated or released during the load, so the fresh instance is
            // destroyed instead of attached.
            if (!s_active.Contains(projectile))
            {
                Object.Destroy(go);
                return;
            }
            projectile.defalutScale = go.transform.localScale;
            Attach(projectile, player, go);
        }, EResType.Battle);
        return projectile;
    }

    /// <summary>
    /// Takes the item out of the hand and keeps its model for the next throw.
    /// </summary>
    public static void DeactiveItem(Projectile projectile)
    {
        if (projectile == null)
        {
            return;
        }
        s_active.Remove(projectile);
        projectile.attached = false;
        projectile.callback = null;
        GameObject go = projectile.go;
        projectile.go = null;
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        // Unparenting means the pooled model is not destroyed along with the player's hierarchy.
        go.transform.SetParent(null, false);
        go.transform.localScale = projectile.defalutScale;
        // Models pooled without a config line all share the empty key.
        string key = projectile.wl != null ? projectile.wl.OPModel : "";
        Stack<GameObject> stack;
        if (!s_pool.TryGetValue(key, out stack))
        {
            stack = new Stack<GameObject>();
            s_pool.Add(key, stack);
        }
        stack.Push(go);
    }

    public static void Release()
    {
        foreach (Projectile projectile in s_active)
        {
            if (projectile.go != null)
            {
                Object.Destroy(projectile.go);
            }
            projectile.go = null;
            projectile.callback = null;
        }
        s_active.Clear();
        foreach (Stack<GameObject> stack in s_pool.Values)
        {
            foreach (GameObject go in stack)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
        }
        s_pool.Clear();
        s_bulletIndex = 0;
    }

    private static GameObject Take(string model)
    {
        Stack<GameObject> stack;
        // A destroyed model left in the stack compares equal to null and is skipped; popping
        // continues until a live model is found or the stack is empty.
        while (s_pool.TryGetValue(model ?? "", out stack) && stack.Count > 0)
        {
            GameObject go = stack.Pop();
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    private static void Attach(Projectile projectile, BasePlayer player, GameObject go)
    {
        projectile.go = go;
        Transform hand = player.rightHandSlot != null ? player.rightHandSlot : player.transform;
        if (hand != null)
        {
            go.transform.SetParent(hand, false);
            go.transform.ResetLocal();
            // Scale is set after ResetLocal, so the recorded scale applies whatever ResetLocal
            // left behind.
            go.transform.localScale = projectile.defalutScale;
            projectile.attached = true;
        }
        go.SetActive(true);
        if (projectile.callback != null)
        {
            System.Action callback = projectile.callback;
            callback();
        }
    }
}
