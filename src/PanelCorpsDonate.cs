/// <summary>Corps donation, opened when corps coins are short.</summary>
public class PanelCorpsDonate : BasePanel
{
    public PanelCorpsDonate()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsDonate");
        AddPreLoadRes("UI/Corps/PanelCorpsDonate", EResType.UI);
    }
}
