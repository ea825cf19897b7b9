/// <summary>
/// 跑跳滚转速表
/// </summary>

internal class ConfigRollerSpeed: ConfigBase<ConfigRollerSpeedLine>
{

        #region Constructor and Methods
    /// <summary>
    /// Passes the "ID" field name to ConfigBase for the speed rows.
    /// </summary>
    public ConfigRollerSpeed() : base("ID")
    { }
        #endregion   
}
