/// <summary>A fighter's line on the shared battle-result card.</summary>
public class SettleWeixinPlayer
{
    public long uid;
    public int icon;
    public int camp;
    public int kill;
    public int death;
}
