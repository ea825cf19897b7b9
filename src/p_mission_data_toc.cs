/// <summary>A mission, its status (2 is done) and its progress.</summary>
public class p_mission_data_toc {
    public int id;
    public int status;
    public int progress;
}
