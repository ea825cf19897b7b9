/// <summary>Spy mode's wait screen while the host picks the teams; SpyModeBehavior opens and hides it.</summary>
public class PanelBattleReady : BasePanel
{
    public PanelBattleReady()
    {
        SetPanelPrefabPath("UI/Battle/PanelBattleReady");
        AddPreLoadRes("UI/Battle/PanelBattleReady", EResType.UI);
    }
}
