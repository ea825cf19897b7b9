/// <summary>A row of the legion list: the legion's summary and its place in the ranking.</summary>
public class BaseLegionData
{
    public int m_iQueue;
    public p_legion_info_toc data;
}
