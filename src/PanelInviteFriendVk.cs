/// <summary>Invites VK friends; the VK SDKs open it with the friend list.</summary>
public class PanelInviteFriendVk : BasePanel
{
    public PanelInviteFriendVk()
    {
        SetPanelPrefabPath("UI/Common/PanelInviteFriendVk");
        AddPreLoadRes("UI/Common/PanelInviteFriendVk", EResType.UI);
    }
}
