/// <summary>
/// The card flip after a fight that deals the reward items; items holds what it dealt, which the
/// settle screen lists for the player when the fight sent no rows.
/// </summary>
public class PanelFlopReward : BasePanel
{
    public static ItemInfo[] items = new ItemInfo[0];

    public PanelFlopReward()
    {
        SetPanelPrefabPath("UI/Battle/PanelFlopReward");
        AddPreLoadRes("UI/Battle/PanelFlopReward", EResType.UI);
    }
}
