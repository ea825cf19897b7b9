/// <summary>Login rewards; PanelHallBattle shows it.</summary>
public class PanelLoginReward : BasePanel
{
    public PanelLoginReward()
    {
        SetPanelPrefabPath("UI/Event/PanelLoginReward");
        AddPreLoadRes("UI/Event/PanelLoginReward", EResType.UI);
    }
}
