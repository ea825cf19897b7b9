/// <summary>The corps match's stage (toc_corpsmatch_stage.stage): 1 while matches are fought, otherwise resting.</summary>
public enum ToS_CorpsMatchState
{
    eCorpsMatchRest = 0,
    eCorpsMatchFight = 1,
}
