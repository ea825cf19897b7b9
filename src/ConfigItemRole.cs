using System.Collections.Generic;

public class ConfigItemRole : ConfigBase<ConfigItemRoleLine>
{
    private ConfigItemRole()
        : base("ID")
    {
    }

    /// <summary>
    /// The roles of the zombie camp, in table order.
    /// </summary>
    public ConfigItemRoleLine[] getZombieList()
    {
        List<ConfigItemRoleLine> list = new List<ConfigItemRoleLine>();
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].RoleCamp == (int)WorldManager.CAMP_DEFINE.ZOMBIE)
                list.Add(m_dataArr[i]);
        }
        return list.ToArray();
    }
}
