/// <summary>Invites friends to the room; the room hides it when it closes.</summary>
public class PanelInviteFriend : BasePanel
{
    public PanelInviteFriend()
    {
        SetPanelPrefabPath("UI/Room/PanelInviteFriend");
        AddPreLoadRes("UI/Room/PanelInviteFriend", EResType.UI);
    }
}
