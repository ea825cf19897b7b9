/// <summary>The survival score strip in defend mode, where the bound base's HP is shown.</summary>
class PanelBattleSurvivalDefendScore : PanelBattleSurvivalScore
{
    protected override string PrefabPath
    {
        get { return "UI/Battle/PanelBattleSurvivalDefendScore"; }
    }
}
