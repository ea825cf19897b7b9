/// <summary>
/// 武器觉醒附属表
/// </summary>
internal class ConfigWeaponAwakenGroup : ConfigBase<TDWeaponAwakenGroup>
{
    #region Instance methods
    /// <summary>
    /// Passes the "WeaponId" field name to ConfigBase for the awakening group rows.
    /// </summary>
    public ConfigWeaponAwakenGroup()
        : base("WeaponId")
    {

    }
    #endregion Instance methods
}
