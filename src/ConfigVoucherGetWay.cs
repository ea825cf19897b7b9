/// <summary>
/// 武魂券获取的地件
/// </summary>
public class ConfigVoucherGetWay : ConfigBase<ConfigVoucherGetWayLine>
{
    /// <summary>
    /// Passes the "ID" field name to ConfigBase for the get-way rows.
    /// </summary>
    private ConfigVoucherGetWay()
        : base("ID")
    {
    }
}
