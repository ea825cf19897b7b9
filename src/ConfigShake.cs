/// <summary>
/// 摇摄影机震动表
/// </summary>
public class ConfigShake : ConfigBase<ConfigShakeLine>
{

    #region Constructor and Methods
    /// <summary>
    /// Passes the "ID" field name to ConfigBase for the shake rows.
    /// </summary>
    public ConfigShake() : base("ID")
    { }
    #endregion   
}
