/// <summary>The survival score strip in challenge mode, with its own layout.</summary>
class PanelBattleSurvivalChallengeScore : PanelBattleSurvivalScore
{
    protected override string PrefabPath
    {
        get { return "UI/Battle/PanelBattleSurvivalChallengeScore"; }
    }
}
