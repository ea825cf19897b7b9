/// <summary>PC key bindings, a tab of PanelSetting.</summary>
public class PanelPCKeySetting : BasePanel
{
    public PanelPCKeySetting()
    {
        SetPanelPrefabPath("UI/Setting/PanelPCKeySetting");
        AddPreLoadRes("UI/Setting/PanelPCKeySetting", EResType.UI);
    }
}
