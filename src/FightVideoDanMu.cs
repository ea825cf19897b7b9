/// <summary>The bullet-comment layer over a fight replay; PanelBattle shows and hides it.</summary>
public class FightVideoDanMu : BasePanel
{
    public FightVideoDanMu()
    {
        SetPanelPrefabPath("UI/FightVideo/FightVideoDanMu");
        AddPreLoadRes("UI/FightVideo/FightVideoDanMu", EResType.UI);
        AddPreLoadRes("Atlas/FightVideo", EResType.Atlas);
    }
}
