/// <summary>FightDirectionPanel: fills the four command slots with the commands of a category.</summary>
public partial class FightDirectionPanel
{
    /// <summary>
    /// Slot i gets the i-th command of the category in table order and is named after its ID, which
    /// SendInfoHandle sends; slots without a command are hidden and named "0".
    /// </summary>
    void updateContent(int type)
    {
        ConfigFightDirectionLine[] lines = ConfigManager.GetConfig<ConfigFightDirection>().m_dataArr;
        int slot = 0;
        for (int i = 0; i < lines.Length && slot < m_contentList.Length; i++)
        {
            if (lines[i].Type != type)
                continue;
            m_contentList[slot].name = lines[i].ID.ToString();
            m_contentList[slot].text = lines[i].Content;
            ExtendFuncHelper.TrySetActive(m_contentList[slot].gameObject, true);
            slot++;
        }
        for (; slot < m_contentList.Length; slot++)
        {
            m_contentList[slot].name = "0";
            m_contentList[slot].text = "";
            ExtendFuncHelper.TrySetActive(m_contentList[slot].gameObject, false);
        }
    }
}
