/// <summary>Share of a godlike result; PanelSettle opens it.</summary>
public class PanelGodLikeShare : BasePanel
{
    public PanelGodLikeShare()
    {
        SetPanelPrefabPath("UI/Activity/PanelGodLikeShare");
        AddPreLoadRes("UI/Activity/PanelGodLikeShare", EResType.UI);
    }
}
