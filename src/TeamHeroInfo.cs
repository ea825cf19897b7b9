/// <summary>A team hero's state in the team-hero mode: the level his souls have reached.</summary>
public class TeamHeroInfo
{
    public int heroLevel;
}
