/// <summary>A teammate punished for leaving matches, as PanelTeamRankPunish shows him (from toc_room_match_punished).</summary>
public class roomPunish
{
    public string name;
    public long player_id;
    public int release_time;
}
