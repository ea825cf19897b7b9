/// <summary>Weapon strengthening; the hall and the strengthen panels show it.</summary>
public class PanelStrengthen : BasePanel
{
    public PanelStrengthen()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelStrengthen");
        AddPreLoadRes("UI/Strengthen/PanelStrengthen", EResType.UI);
    }
}
