/// <summary>When a player was last invited into the clan, for the invite button's one-minute wait.</summary>
public class PlayerInviteRecord
{
    // Never invited: any moment is past the wait.
    public float lastInviteTime = float.MinValue;
    public float lastTime;
    public bool canInvite = true;
}
