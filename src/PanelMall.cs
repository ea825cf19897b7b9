using System.Collections.Generic;

/// <summary>
/// The mall: every mall line of the player's language, one ItemMallRender each. A render's buy
/// button records the line it opened (m_selected) and, for equipment, whether the depot already
/// holds it (m_nowItemHas).
/// </summary>
public class PanelMall : BasePanel
{
    public ConfigMallLine m_selected;
    public bool m_nowItemHas;

    DataGrid m_grid;

    public PanelMall()
    {
        SetPanelPrefabPath("UI/Package/PanelMall");
        AddPreLoadRes("UI/Package/PanelMall", EResType.UI);
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemMallRender));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
    }

    public override void OnShow()
    {
        m_selected = null;
        m_nowItemHas = false;
        List<CDMallItem> items = new List<CDMallItem>();
        ConfigMallLine[] lines = ConfigManager.GetConfig<ConfigMall>().GetMallLineByLang();
        for (int i = 0; i < lines.Length; i++)
            items.Add(new CDMallItem() { index = i, info = lines[i] });
        m_grid.Data = items.ToArray();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }
}
