/// <summary>Where to get a material; PanelWeaponUpgrade opens it with the material.</summary>
public class PanelItemGuide : BasePanel
{
    public PanelItemGuide()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelItemGuide");
        AddPreLoadRes("UI/Strengthen/PanelItemGuide", EResType.UI);
    }
}
