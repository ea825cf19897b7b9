/// <summary>The box for writing a bullet comment on a fight replay; PanelBattle opens it.</summary>
public class FightVideoSendMsg : BasePanel
{
    public FightVideoSendMsg()
    {
        SetPanelPrefabPath("UI/FightVideo/FightVideoSendMsg");
        AddPreLoadRes("UI/FightVideo/FightVideoSendMsg", EResType.UI);
        AddPreLoadRes("Atlas/FightVideo", EResType.Atlas);
    }
}
