using UnityEngine.UI;

/// <summary>A fight of the own corps in PanelCorpsLastMatch: the day, the opponent and the result.</summary>
public class ItemCorpsMatchRecord : ItemRender
{
    Text m_txtDay;
    Text m_txtName;
    Text m_txtResult;

    public override void Awake()
    {
        m_txtDay = transform.Find("day").GetComponent<Text>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtResult = transform.Find("result").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        p_corpsmatch_record record = data as p_corpsmatch_record;
        m_txtDay.text = "День " + record.day;
        m_txtName.text = record.name;
        m_txtResult.text = record.win > 0 ? "Победа" : "Поражение";
    }
}
