/// <summary>Dota mode's boss buff shop; PanelBattle opens and hides it.</summary>
public class PanelBuyDotaBossBuff : BasePanel
{
    public PanelBuyDotaBossBuff()
    {
        SetPanelPrefabPath("UI/Battle/PanelBuyDotaBossBuff");
        AddPreLoadRes("UI/Battle/PanelBuyDotaBossBuff", EResType.UI);
    }
}
