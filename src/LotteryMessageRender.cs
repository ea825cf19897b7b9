using UnityEngine.UI;

/// <summary>
/// A line of the lottery's rank list or live notices.
/// </summary>
public class LotteryMessageRender : ItemRender
{
    private Text m_text;

    public override void Awake()
    {
        m_text = transform.Find("Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        m_text.text = data as string ?? "";
    }
}
