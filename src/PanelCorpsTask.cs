/// <summary>Corps tasks; ItemDataManager checks whether it is open.</summary>
public class PanelCorpsTask : BasePanel
{
    public PanelCorpsTask()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsTask");
        AddPreLoadRes("UI/Corps/PanelCorpsTask", EResType.UI);
    }
}
