/// <summary>Reports a player after a fight; SettlePlayerItemRender opens it with the name and id.</summary>
public class PanelReport : BasePanel
{
    public PanelReport()
    {
        SetPanelPrefabPath("UI/Battle/PanelReport");
        AddPreLoadRes("UI/Battle/PanelReport", EResType.UI);
    }
}
