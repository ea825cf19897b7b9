/// <summary>A legion war log line, in the order toc_legionwar_data reads it.</summary>
public class p_legionwar_log {
    public int time;
    public int type;
    public string name1;
    public string name2;
    public int param1;
    public int param2;
    public int param3;
}
