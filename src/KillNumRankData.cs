/// <summary>One row of a camp's kill ranking in battle, refilled in place by PlayerBattleModel.</summary>
public class KillNumRankData
{
    public int id;
    public string name;
    public int killNum;
    public int score;
    public float curHpPercent;
    public int rank;

    public void reset()
    {
        id = 0;
        name = "";
        killNum = 0;
        score = 0;
        curHpPercent = 0f;
        rank = 0;
    }
}
