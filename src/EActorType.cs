/// <summary>
/// Actor types (p_fight_role.actor_type, tos_fight_update_actor_type). Modes reuse numbers under their own
/// names, so some members share a value. Numbers from the code: 0 human, 1 and 4 zombie mothers, 2 plain
/// zombie, 100 hero, 301 gundam, 302 spy, 1002 big-head hero (PanelBattleDotaBigHead sends it).
/// </summary>
public enum EActorType
{
    HUMAN = 0,
    BioGeneral = 1,
    ZOMBIE = 2,
    BioCommonManKing = 3,
    BioGeneralKing = 4,
    ZOMBIE_MATRIX = 4,
    BioCommonKing = 5,          // not seen as a number in the code
    TeamHeroKing = 100,
    ZOMBIE_HERO = 100,
    Agent = 302,
    Spy = 302,
    EAT_Monster_Sp2 = 302,
    SPY_POOR_TRS = 302,
    WORLD_WITNESS = 303,        // not seen as a number in the code
    ThroneKing = 1001,          // the big-head king that may become the hero (1002)
    KING = 1001,
    Hero = 1002,
    BEHEROED = 1002,
}
