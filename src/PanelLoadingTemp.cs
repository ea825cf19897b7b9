/// <summary>Loading cover while the battle scene's items load; SceneManager hides it when they are in.</summary>
public class PanelLoadingTemp : BasePanel
{
    public PanelLoadingTemp()
    {
        SetPanelPrefabPath("UI/Common/PanelLoadingTemp");
        AddPreLoadRes("UI/Common/PanelLoadingTemp", EResType.UI);
    }
}
