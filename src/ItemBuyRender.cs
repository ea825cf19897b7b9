/*
 * Labels one purchase option from an ItemBuyInfo. Time-based add rules show a duration, or a fixed
 * label when number is 0. Other rules show a count, and hero cards always show a day count. Each
 * OnSetData first re-enables the toggle and background and resets the text to white, so state left
 * by earlier data is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

class ItemBuyRender : ItemRender
{
    private Text m_text;
    private Transform m_btn;
    private Toggle m_toggle;
    public override void Awake()
    {
        m_toggle = transform.GetComponent<Toggle>();
        m_text = transform.Find("Text").GetComponent<Text>();
        m_btn = transform.Find("Background");
    }

    /// <summary>
    /// Reports the toggle's enabled state, not this component's.
    /// </summary>
    public bool enabled { get { return m_toggle.enabled; } }

    protected override void OnSetData(object data)
    {
        m_renderData = data;
        m_toggle.enabled = true;
        m_btn.gameObject.TrySetActive(true);
        m_text.color = Color.white;
        var itemData = data as ItemBuyInfo;
        if (itemData.addRule == (int)GameConst.EnumItemTime.BaseTime || itemData.addRule == (int)GameConst.EnumItemTime.AddTime)
        {
            // Under a time rule, a number of 0 gets a fixed text instead of a formatted duration.
            if (itemData.number == 0)
            {
                m_text.text = "имен.";
                if (itemData.needUnlock)
                {
                    var strength = StrengthenModel.Instance.getSStrengthenDataByCode(itemData.item_id);
                    // Items that need unlocking are greyed out unless their strengthen data has
                    // state above 2 and level above 8. For example, state 3 with level 9 stays
                    // white, while state 3 with level 8 turns gray.
                    if (strength.state > 2 && strength.level > 8)
                    {
                        m_text.color = Color.white;
                    }
                    else
                    {
                        m_text.color = Color.gray;
                    }
                }
            }
            else
            {
                // A nonzero number is converted into a day/hour/minute value and formatted with
                // ToString(false).
                var timeData = ItemDataManager.FloatToDayHourMinute(itemData.number);
                m_text.text = timeData.ToString(false);
            }
        }
        else
        {
            m_text.text = itemData.number == 0 ? "Неогр." : itemData.number + "шт.";
            // Hero cards override the count text, so their number always carries the day suffix,
            // even when it is 0.
            if (ItemDataManager.ItemIsHeroCard(itemData.item_id))
            {
                m_text.text = itemData.number + "д.";
            }

        }

    }
}

public class ItemBuyInfo
{
    public int index;
    public int item_id;
    public int price;
    public EnumMoneyType priceType;
    public bool needUnlock;
    public float number;
    public int addRule;
}
