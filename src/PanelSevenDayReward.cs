/// <summary>
/// The seven-day login rewards the hall offers. firstOpen is set at each login and cleared when
/// the hall opens the panel, so the hall offers it once a login.
/// </summary>
public class PanelSevenDayReward : BasePanel
{
    public static bool firstOpen = true;

    public PanelSevenDayReward()
    {
        SetPanelPrefabPath("UI/Event/PanelSevenDayReward");
        AddPreLoadRes("UI/Event/PanelSevenDayReward", EResType.UI);
    }
}
