/*
 * Draws one attribute row: a name, a two-layer bar for the value and for the value plus valueAdd,
 * and a text with the value and its total bonus. A base_value above zero sets the scale, and 100
 * is used otherwise; a base_value above 100 also turns the text into percentages. Rows with no
 * data or a zero value are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PropRenderInfo
{
    public string name;
    public string prop_type;
    public int value;
    public float valueAdd;
    public float partAdd;
    public float suitAdd;
    public bool hidePgBar;
    public int base_value;
}

public class ItemPropRender : ItemRender
{
    private PropRenderInfo m_data;

    private Text m_txtName;
    private Image m_imgPgbar;
    private Image m_imgValue;
    private Image m_imgValueAdd;
    private Text m_txtValue;
    private float m_valuePosX;


    public override void Awake()
    {
        Transform curTrans = transform;
        m_txtName = curTrans.Find("txtName").GetComponent<Text>();
        m_imgPgbar = curTrans.Find("pgbar").GetComponent<Image>();
        m_imgValue = curTrans.Find("pgbar/value").GetComponent<Image>();
        m_imgValueAdd = curTrans.Find("pgbar/valueAdd").GetComponent<Image>();
        m_txtValue = curTrans.Find("txtValue").GetComponent<Text>();
        // Keeps the value text's prefab x, so it can be restored after a row that hid the bar
        // moved the text to 112.
        m_valuePosX = m_txtValue.rectTransform.anchoredPosition.x;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as PropRenderInfo;
        if (m_data == null || m_data.value == 0)
        {
            ExtendFuncHelper.TrySetActive(gameObject, false);
            return;
        }
        ExtendFuncHelper.TrySetActive(m_imgPgbar.gameObject, !m_data.hidePgBar);
        var beforePos = m_txtValue.rectTransform.anchoredPosition;
        m_txtValue.rectTransform.anchoredPosition = m_data.hidePgBar ? new Vector2(112, beforePos.y) : new Vector2(m_valuePosX, beforePos.y);
        // The fill width is 4 less than the bar's width.
        float barWidth = m_imgPgbar.rectTransform.sizeDelta.x - 4;

        ExtendFuncHelper.TrySetActive(gameObject, true);
        m_txtName.text = m_data.name;
        var maxValue = m_data.base_value > 0 ? m_data.base_value : 100f;
        // The fill is value divided by maxValue, clamped to 0..1; with base 200, value 50 and a
        // 204-wide bar, barWidth is 200 and the fill is 50.
        m_imgValue.rectTransform.sizeDelta = new Vector2(Mathf.Clamp(m_data.value / maxValue, 0, 1) * barWidth, m_imgValue.rectTransform.sizeDelta.y);
        m_imgValueAdd.rectTransform.sizeDelta = new Vector2(Mathf.Clamp((m_data.value + m_data.valueAdd) / maxValue, 0, 1) * barWidth, m_imgValueAdd.rectTransform.sizeDelta.y);
        // With base 200 the rate is 2, so value 50 shows as 25%; the bonus text adds valueAdd,
        // partAdd and suitAdd, scales them by the same rate and truncates the result to an int.
        float dispRate = m_data.base_value > 0 ? m_data.base_value / 100f : 1;

        var valueAdd = (m_data.valueAdd + m_data.partAdd + m_data.suitAdd) / dispRate;

        string strvalue = "";
        if (m_data.value > 0)
        {
            strvalue += ((m_data.value / dispRate).ToString("0.##") + (dispRate > 1 ? "%" : ""));
        }
        if (valueAdd != 0)
        {
            strvalue += ("<color='#00FF00'>+" + (int)valueAdd + (dispRate > 1 ? "%" : "") + "</color>");
        }
        m_txtValue.text = strvalue;
    }
}
