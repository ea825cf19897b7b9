public class ConfigWeaponStrengthenState : ConfigBase<ConfigWeaponStrengthenStateLine>
{
    private ConfigWeaponStrengthenState()
        : base("")
    {
    }

    /// <summary>
    /// What moving the weapon up to state takes; null when the weapon has no such state.
    /// </summary>
    public ConfigWeaponStrengthenStateLine getUpgradeInfo(int weaponId, int state)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].Weapon == weaponId && m_dataArr[i].State == state)
                return m_dataArr[i];
        }
        return null;
    }
}
