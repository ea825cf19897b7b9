/// <summary>Best level reached in one survival type.</summary>
public class p_survival_type_data {
    public string type;
    public int top_level;
}
