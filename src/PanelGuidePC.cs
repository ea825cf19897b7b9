/// <summary>The guide stage overlay on PC; WorldManager preloads its resources for the guide stage.</summary>
public class PanelGuidePC : BasePanel
{
    public PanelGuidePC()
    {
        SetPanelPrefabPath("UI/Guide/PanelGuidePC");
        AddPreLoadRes("UI/Guide/PanelGuidePC", EResType.UI);
        AddPreLoadRes("Atlas/Guide", EResType.Atlas);
    }
}
