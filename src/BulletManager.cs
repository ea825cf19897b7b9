using System.Collections.Generic;

/// <summary>
/// Pool of projectiles by kind and model: CreateBullet hands out an idle one (or a new one) for a
/// weapon; exploded ones come back here.
/// </summary>
public static class BulletManager
{
    public const string TYPE_GRENADE = "grenade";
    public const string TYPE_FLASHBOMB = "flashbom";
    public const string TYPE_ARROW = "arrow";
    /// <summary>A monster's thrown missile, flying a set time.</summary>
    public const string TYPE_PROJECTILE = "dejectile";

    private static readonly Dictionary<string, Stack<BulletBase>> s_pool = new Dictionary<string, Stack<BulletBase>>();
    private static readonly List<BulletBase> s_all = new List<BulletBase>();

    public static BulletBase CreateBullet(string type, ConfigItemWeaponLine wl, bool isFPV = false)
    {
        BulletBase bullet = null;
        Stack<BulletBase> stack;
        if (s_pool.TryGetValue(PoolKey(type, wl), out stack) && stack.Count > 0)
        {
            bullet = stack.Pop();
        }
        if (bullet == null)
        {
            bullet = new BulletBase(type);
            s_all.Add(bullet);
        }
        bullet.Init(wl, isFPV);
        return bullet;
    }

    internal static void Reclaim(BulletBase bullet)
    {
        if (bullet == null || !s_all.Contains(bullet))
        {
            return;
        }
        bullet.Hide();
        string key = PoolKey(bullet.type, bullet.weaponConfig);
        Stack<BulletBase> stack;
        if (!s_pool.TryGetValue(key, out stack))
        {
            stack = new Stack<BulletBase>();
            s_pool.Add(key, stack);
        }
        if (!stack.Contains(bullet))
        {
            stack.Push(bullet);
        }
    }

    /// <summary>
    /// Destroys every bullet, flying or idle (the battle scene is going away).
    /// </summary>
    public static void Release()
    {
        for (int i = 0; i < s_all.Count; i++)
        {
            s_all[i].Release();
        }
        s_all.Clear();
        s_pool.Clear();
    }

    private static string PoolKey(string type, ConfigItemWeaponLine wl)
    {
        return type + ":" + (wl != null ? wl.OPModel : "");
    }
}
