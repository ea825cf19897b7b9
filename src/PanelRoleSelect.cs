/// <summary>Role choice and creation; ItemDataManager checks whether it is open.</summary>
public class PanelRoleSelect : BasePanel
{
    public PanelRoleSelect()
    {
        SetPanelPrefabPath("UI/Login/PanelRoleSelect");
        AddPreLoadRes("UI/Login/PanelRoleSelect", EResType.UI);
    }
}
