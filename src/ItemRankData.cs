/// <summary>
/// One row of a rank list: who (id, name, corps) and where (queue, the 1-based place; 0 = unranked) with the list's value and extra value.
/// </summary>
public class ItemRankData
{
    public long id;
    public string name;
    public string corps_name;
    public int val;
    public int ext;
    public int queue;
}
