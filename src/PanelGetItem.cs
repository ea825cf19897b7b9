/// <summary>Shows items just gained; the lottery panels open it.</summary>
public class PanelGetItem : BasePanel
{
    public PanelGetItem()
    {
        SetPanelPrefabPath("UI/Common/PanelGetItem");
        AddPreLoadRes("UI/Common/PanelGetItem", EResType.UI);
    }
}
