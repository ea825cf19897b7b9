/// <summary>
/// The moveState byte of a move (tos_fight_move): 1 on the ground, 2 while the jump runs
/// (PlayerStatus.MoveState_Jump); steps before a RUN move are carried by the jump curve.
/// </summary>
public static class PlayerMoveState
{
    public const int RUN = PlayerStatus.MoveState_Jump;
}
