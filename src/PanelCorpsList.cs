/// <summary>List of corps to join; PanelCorpsEnter shows it.</summary>
public class PanelCorpsList : BasePanel
{
    public PanelCorpsList()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsList");
        AddPreLoadRes("UI/Corps/PanelCorpsList", EResType.UI);
    }
}
