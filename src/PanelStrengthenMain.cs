/// <summary>
/// Entry to weapon strengthening. Opened with "detail#ITEM_ID[#SLOT]" it goes to that weapon's
/// detail page (at that part slot); without params to the strengthen list. The static members
/// tell whether the player's level has opened strengthening yet.
/// </summary>
public class PanelStrengthenMain : BasePanel
{
    const string VIEW_DETAIL = "detail";

    public PanelStrengthenMain()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelStrengthenMain");
        AddPreLoadRes("UI/Strengthen/PanelStrengthenMain", EResType.UI);
    }

    /// <summary>The player's level.</summary>
    public static int Lev
    {
        get { return PlayerSystem.roleData != null ? PlayerSystem.roleData.level : 0; }
    }

    /// <summary>The level at which strengthening opens.</summary>
    public static int OpenLv
    {
        get { return ConfigMisc.GetInt("strengthen_open_lvl"); }
    }

    public static bool IsStrengthenOpen
    {
        get { return Lev >= OpenLv; }
    }

    public override void OnShow()
    {
        string[] route = HasParams() && m_params[0] is string ? ((string)m_params[0]).Split('#') : new string[0];
        int itemId;
        if (route.Length > 1 && route[0] == VIEW_DETAIL && int.TryParse(route[1], out itemId))
        {
            ConfigItemWeaponLine weapon = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(itemId);
            if (weapon != null)
            {
                if (route.Length > 2)
                    UIManager.ShowPanel<PanelStrengthenDetail>(new object[] { weapon, null, Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(itemId), route[2] });
                else
                    UIManager.ShowPanel<PanelStrengthenDetail>(new object[] { weapon });
                return;
            }
        }
        UIManager.ShowPanel<PanelStrengthen>();
    }
}
