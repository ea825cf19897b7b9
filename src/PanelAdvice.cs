/// <summary>Player feedback form that the iOS SDKs open.</summary>
public class PanelAdvice : BasePanel
{
    public PanelAdvice()
    {
        SetPanelPrefabPath("UI/Setting/PanelAdvice");
        AddPreLoadRes("UI/Setting/PanelAdvice", EResType.UI);
    }
}
