/// <summary>Results of the last corps match; PanelCorpsEnter shows it.</summary>
public class PanelCorpsLastMatch : BasePanel
{
    public PanelCorpsLastMatch()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsLastMatch");
        AddPreLoadRes("UI/Corps/PanelCorpsLastMatch", EResType.UI);
    }
}
