/// <summary>The guide stage overlay on touch screens; WorldManager preloads its resources for the guide stage.</summary>
public class PanelGuide : BasePanel
{
    public PanelGuide()
    {
        SetPanelPrefabPath("UI/Guide/PanelGuide");
        AddPreLoadRes("UI/Guide/PanelGuide", EResType.UI);
        AddPreLoadRes("Atlas/Guide", EResType.Atlas);
    }
}
