/// <summary>
/// The fight's state (p_fight_state.state, SBattleState.state): waiting, round preparing (god time),
/// round running, round over, game over. BattleModel and PlayerBattleModel use 2 and 3 the same way.
/// </summary>
public enum BattleState
{
    Init = 0,
    Prepare = 1,
    Playing = 2,
    RoundOver = 3,
    GameOver = 4,
}
