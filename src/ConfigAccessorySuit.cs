using System.Collections.Generic;

/// <summary>
/// Accessory suits: each line is a tier of a suit, given once Parts of its accessories are fitted;
/// AddProps hold running totals.
/// </summary>
public class ConfigAccessorySuit : ConfigBase<ConfigAccessorySuitLine>
{
    private ConfigAccessorySuit()
        : base("")
    {
    }

    /// <summary>
    /// The highest tier of the suit that partNum fitted parts reach; null when none.
    /// </summary>
    public ConfigAccessorySuitLine GetSuitAddPropData(int suit, int partNum)
    {
        ConfigAccessorySuitLine best = null;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            ConfigAccessorySuitLine line = m_dataArr[i];
            if (line.Suit == suit && line.Parts <= partNum && (best == null || line.Parts > best.Parts))
                best = line;
        }
        return best;
    }

    /// <summary>
    /// Every tier of the suit, fewest parts first.
    /// </summary>
    public ConfigAccessorySuitLine[] GetSuitGroupAddPropData(int suit)
    {
        List<ConfigAccessorySuitLine> list = new List<ConfigAccessorySuitLine>();
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].Suit == suit)
                list.Add(m_dataArr[i]);
        }
        list.Sort((a, b) => a.Parts.CompareTo(b.Parts));
        return list.ToArray();
    }
}
