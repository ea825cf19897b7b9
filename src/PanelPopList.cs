/// <summary>
/// The pop-up list variant of the drop list (DropListPattern.Pop).
/// </summary>
public class PanelPopList : PanelDropList
{
    public PanelPopList() : base("UI/Common/DropList/PopList", "UI/Common/DropList/ItemPop")
    {
    }
}
