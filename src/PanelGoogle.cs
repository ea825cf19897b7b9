/// <summary>Google account binding that the Android HK SDK opens.</summary>
public class PanelGoogle : BasePanel
{
    public PanelGoogle()
    {
        SetPanelPrefabPath("UI/Common/PanelGoogle");
        AddPreLoadRes("UI/Common/PanelGoogle", EResType.UI);
    }
}
