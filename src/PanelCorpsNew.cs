/// <summary>Corps season start notice; PanelCorpsEnter shows it with the season's end time.</summary>
public class PanelCorpsNew : BasePanel
{
    public PanelCorpsNew()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsNew");
        AddPreLoadRes("UI/Corps/PanelCorpsNew", EResType.UI);
    }
}
