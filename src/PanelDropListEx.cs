/// <summary>
/// The drop list of the operation menus on players (DropListPattern.Ex).
/// </summary>
public class PanelDropListEx : PanelDropList
{
    public PanelDropListEx() : base("UI/Common/DropList/DropListEx", "UI/Common/DropList/ItemDropListRenderEx")
    {
    }
}
