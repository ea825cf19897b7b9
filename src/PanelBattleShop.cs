/// <summary>In-battle shop; PanelBattle opens and hides it.</summary>
public class PanelBattleShop : BasePanel
{
    public PanelBattleShop()
    {
        SetPanelPrefabPath("UI/Battle/PanelBattleShop");
        AddPreLoadRes("UI/Battle/PanelBattleShop", EResType.UI);
    }
}
