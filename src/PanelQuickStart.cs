/// <summary>Quick start choice; PanelHallBattle opens it.</summary>
public class PanelQuickStart : BasePanel
{
    public PanelQuickStart()
    {
        SetPanelPrefabPath("UI/Hall/PanelQuickStart");
        AddPreLoadRes("UI/Hall/PanelQuickStart", EResType.UI);
    }
}
