/// <summary>
/// 等级配置
/// </summary>
public  class ConfigTeamHeroLevel:ConfigBase<CongigTeamHeroLevelLine>
{

    #region Constructor and Methods
    /// <summary>
    /// Passes the "Level" field name to ConfigBase for the level rows.
    /// </summary>
    public ConfigTeamHeroLevel () : base("Level")
    { }

    #endregion

}
