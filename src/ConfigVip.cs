/// <summary>
/// Config table of VIP rows; GetMaxId scans every row and returns the largest ID, or 0 if the table
/// is empty.
/// </summary>
public class ConfigVip : ConfigBase<ConfigVipLine>
{

    private ConfigVip()
        : base("ID")
    {

    }

    public int GetMaxId()
    {
       int max = 0;
       for (int i = 0; i < m_dataArr.Length; ++i )
       {
           max = m_dataArr[i].ID>max?m_dataArr[i].ID:max;
       }
        return max;
    }
}
