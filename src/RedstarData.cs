/// <summary>A red-star reward row: the welfare it pays.</summary>
public class RedstarData
{
    public int welId;
}
