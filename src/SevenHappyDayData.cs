/// <summary>A row of the seven-happy-days event: the event line and the welfare it pays.</summary>
public class SevenHappyDayData
{
    public int id;
    public int welId;
}
