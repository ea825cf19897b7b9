/// <summary>An achievement badge to show: its sprite name in the Achievement atlas.</summary>
public class AchieveBadge
{
    public string badge;
}
