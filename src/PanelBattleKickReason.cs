/// <summary>Reason list for a kick vote; one of the battle pop-ups that keep the cursor free.</summary>
public class PanelBattleKickReason : BasePanel
{
    public PanelBattleKickReason()
    {
        SetPanelPrefabPath("UI/Battle/PanelBattleKickReason");
        AddPreLoadRes("UI/Battle/PanelBattleKickReason", EResType.UI);
    }
}
