/// <summary>
/// One row of the corps-match rank list: the corps (or player) and its place and score.
/// </summary>
public class ItemCorpsRankData
{
    public long id;
    public string name;
    public int rank;
    public int score;
}
