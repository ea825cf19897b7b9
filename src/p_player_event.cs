/// <summary>Progress of one event and the rewards taken from it.</summary>
public class p_player_event {
    public int id;
    public bool open;
    public int progress;
    public int total;
    public int reward;
}
