using UnityEngine.UI;

/// <summary>A line of text in PanelLegionMap's lists (legions, territories, ranks, officers, logs).</summary>
public class ItemLegionWarLine : ItemRender
{
    Text m_txtLine;

    public override void Awake()
    {
        m_txtLine = transform.Find("text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        m_txtLine.text = data as string;
    }
}
