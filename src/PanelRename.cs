/// <summary>Renames the role with a rename card; PanelDepot opens it with the item.</summary>
public class PanelRename : BasePanel
{
    public PanelRename()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelRename");
        AddPreLoadRes("UI/PlayerInfo/PanelRename", EResType.UI);
    }
}
