/// <summary>
/// One tab of the rank list panel; rank_type is the index into the panel's rank list lines.
/// </summary>
public class ItemRankTitleData
{
    public int rank_type;
}
