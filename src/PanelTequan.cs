/// <summary>Privileges of a sacred weapon; opened with the prop line and the weapon name.</summary>
public class PanelTequan : BasePanel
{
    public PanelTequan()
    {
        SetPanelPrefabPath("UI/Common/PanelTequan");
        AddPreLoadRes("UI/Common/PanelTequan", EResType.UI);
    }
}
