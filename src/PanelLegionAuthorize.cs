/// <summary>Legion member rights; PanelLegion opens it.</summary>
public class PanelLegionAuthorize : BasePanel
{
    public PanelLegionAuthorize()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionAuthorize");
        AddPreLoadRes("UI/Legion/PanelLegionAuthorize", EResType.UI);
    }
}
