/// <summary>Sends a mall item as a gift; ItemMallRender opens it with the mall line.</summary>
public class PanelMallSend : BasePanel
{
    public PanelMallSend()
    {
        SetPanelPrefabPath("UI/Package/PanelMallSend");
        AddPreLoadRes("UI/Package/PanelMallSend", EResType.UI);
    }
}
