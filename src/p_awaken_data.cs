/// <summary>A weapon's awakening level, failed tries since the last level, and its awakened props.</summary>
public class p_awaken_data {
    public int level;
    public int times;
    public int[] props;
}
