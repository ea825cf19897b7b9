/// <summary>Difficulty choice of a survival room; PanelSurvivalRoom opens it with the top level.</summary>
public class PanelLimitSelect : BasePanel
{
    public PanelLimitSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelLimitSelect");
        AddPreLoadRes("UI/Room/PanelLimitSelect", EResType.UI);
    }
}
