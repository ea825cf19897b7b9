/// <summary>
/// The last corps match: its bracket day by day (toc_corpsmatch_last_record) and the own corps'
/// fights (toc_corpsmatch_record), both asked for on show; PanelCorpsEnter shows it outside the
/// registration stage.
/// </summary>
public class PanelCorpsLastMatch : BasePanel
{
    /// <summary>
    /// Takes the array of the last corps match reply (toc_corpsmatch_last_record); m_recordDataGrid
    /// takes the array of the own corps' fights (toc_corpsmatch_record).
    /// </summary>
    private DataGrid m_dayDataGrid;
    private DataGrid m_recordDataGrid;

    public PanelCorpsLastMatch()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsLastMatch");
        // The two row prefabs are preloaded because Init hands them to AddGrid, which loads them
        // through ResourceManager.LoadUIRef.
        AddPreLoadRes("UI/Corps/PanelCorpsLastMatch", EResType.UI);
        AddPreLoadRes("UI/Corps/ItemCorpsMatchDay", EResType.UI);
        AddPreLoadRes("UI/Corps/ItemCorpsMatchRecord", EResType.UI);
    }

    public override void Init()
    {
        m_dayDataGrid = AddGrid("frame_last/ScrollDataGrid/content", "UI/Corps/ItemCorpsMatchDay", typeof(ItemCorpsMatchDay));
        m_recordDataGrid = AddGrid("frame_record/ScrollDataGrid/content", "UI/Corps/ItemCorpsMatchRecord", typeof(ItemCorpsMatchRecord));
    }

    /// <summary>
    /// Adds a new DataGrid to the child at path, so each call adds another component there. If the
    /// path is missing, Find returns null and the .gameObject access throws.
    /// </summary>
    private DataGrid AddGrid(string path, string item, System.Type render)
    {
        DataGrid grid = m_tran.Find(path).gameObject.AddComponent<DataGrid>();
        grid.SetItemRender(ResourceManager.LoadUIRef(item), render);
        grid.autoSelectFirst = false;
        return grid;
    }

    public override void OnShow()
    {
        // Both requests go out on every show. Each reply handler writes only to its own grid, so
        // the replies may arrive in either order.
        NetLayer.Send(new tos_corpsmatch_last_record());
        NetLayer.Send(new tos_corpsmatch_record());
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelCorpsEnter>();
    }

    private void Toc_corpsmatch_last_record(toc_corpsmatch_last_record proto)
    {
        // Replaces the grid's whole content with the reply's array; nothing from an earlier show
        // is kept.
        m_dayDataGrid.Data = proto.records;
    }

    private void Toc_corpsmatch_record(toc_corpsmatch_record proto)
    {
        m_recordDataGrid.Data = proto.records;
    }
}
