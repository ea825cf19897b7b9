/// <summary>A player's tally that PlayerBattleModel sorts to pick the MVP and the gold and silver aces.</summary>
public class MvpAndAceData
{
    public int ID;
    public string Name;
    public int Score;
    public int KillNum;
    public int DeathNum;
}
