/// <summary>A legion on a territory, in the order toc_legionwar_territory_info reads it.</summary>
public class p_legionwar_territory_legion {
    public int legion;
    public int occupy;
    public p_legionwar_officer[] bestors;
    public int battle;
    public int death;
    public int win;
}
