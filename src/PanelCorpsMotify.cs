/// <summary>Edits the corps' name and flag; PanelDepot opens it when a corps rename card is used.</summary>
public class PanelCorpsMotify : BasePanel
{
    public PanelCorpsMotify()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsMotify");
        AddPreLoadRes("UI/Corps/PanelCorpsMotify", EResType.UI);
    }
}
