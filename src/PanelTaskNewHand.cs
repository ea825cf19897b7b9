/// <summary>Newcomer tasks; PanelHallBattle opens it.</summary>
public class PanelTaskNewHand : BasePanel
{
    public PanelTaskNewHand()
    {
        SetPanelPrefabPath("UI/Mission/PanelTaskNewHand");
        AddPreLoadRes("UI/Mission/PanelTaskNewHand", EResType.UI);
    }
}
