/// <summary>
/// ActQueue's view of an action (TweenData.type): a TWEEN is a server move, eased on its own time; a
/// MOVE is an action with a place of its own (a shot), walked to as a step of the next TWEEN.
/// </summary>
public static class TD_TYPE
{
    public const int TWEEN = ActType.Move;
    public const int MOVE = ActType.Fire;
}
