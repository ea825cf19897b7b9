/// <summary>Map choice of a room; opened with the mode's maps, the mode name and the current map.</summary>
public class PanelMapSelect : BasePanel
{
    public PanelMapSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelMapSelect");
        AddPreLoadRes("UI/Room/PanelMapSelect", EResType.UI);
    }
}
