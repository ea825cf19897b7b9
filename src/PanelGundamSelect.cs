/// <summary>Mecha choice in Gundam mode; PanelBattleGundam opens it.</summary>
public class PanelGundamSelect : BasePanel
{
    public PanelGundamSelect()
    {
        SetPanelPrefabPath("UI/Battle/PanelGundamSelect");
        AddPreLoadRes("UI/Battle/PanelGundamSelect", EResType.UI);
    }
}
