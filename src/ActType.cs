/// <summary>
/// Kind of a queued action of a remote player (PlayerActParam.type, TweenData.type); a story move is
/// type 1.
/// </summary>
public static class ActType
{
    public const int Move = 1;
    public const int Fire = 2;
    public const int Reload = 3;
    public const int WeaponMotion = 4;
}
