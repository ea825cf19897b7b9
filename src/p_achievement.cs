/// <summary>One achievement and its state; stat 2 and 3 mean unlocked or done.</summary>
public class p_achievement {
    public int id;
    public int stat;
}
