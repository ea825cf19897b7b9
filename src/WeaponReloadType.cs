/// <summary>
/// A weapon's ReloadType column: the whole clip at once, or one round after another (shotguns).
/// </summary>
public static class WeaponReloadType
{
    public const int RET_WHOLLY = 1;
    public const int RET_ONE_BY_ONE = 2;
}
