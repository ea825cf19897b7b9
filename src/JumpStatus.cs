/// <summary>
/// Phases of a jump (BasePlayerController.jumpStatus): up, past the top, landed; the values of
/// BasePlayerController.JUMP_STATUS_*.
/// </summary>
public static class JumpStatus
{
    public const int JUMP_UP = 1;
    public const int JUMP_TOP_POINT = 2;
    public const int JUMP_DELAY = 3;
}
