/*
 * Renders one recharge offer row from a TDRecharge, given either directly or as the first entry of
 * a list. It sets the recommend mark, the first-buy bonus icon, the name, the icon, the bonus
 * diamond text, the price or the remaining card days, and an optional header. Week and month card
 * rows also show a first-free icon when an open event with the matching config tag has status 0 in
 * the activity data.
 */
using UnityEngine;
using UnityEngine.UI;

class RechargeItemRender : ItemRender
{
    private TDRecharge _data;

    public Image item_img=null;
    public Image extra_ico=null;
    public Image mark_ico = null;
    public Image first_free_ico = null;
    public Text name_txt=null;
    public Text extra_txt = null;
    public Text cost_txt = null;

    public GameObject headGo = null;
    public Text headTxt = null;

    public override void Awake()
    {
        item_img = transform.Find("item_img").GetComponent<Image>();
        extra_ico = transform.Find("extra_ico").GetComponent<Image>();
        mark_ico = transform.Find("mark_ico").GetComponent<Image>();
        first_free_ico = transform.Find("first_free_ico").GetComponent<Image>();
        name_txt = transform.Find("name_txt").GetComponent<Text>();
        extra_txt = transform.Find("extra_txt").GetComponent<Text>();
        cost_txt = transform.Find("buy_btn/Text").GetComponent<Text>();

        headGo = transform.Find("head").gameObject;
        headTxt = transform.Find("head/Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        // Reads m_renderData instead of the data parameter. A list uses only its first element,
        // and any other value that is not a TDRecharge gives null and leaves the row unchanged.
        this._data = (this.m_renderData is System.Collections.Generic.List<TDRecharge>) ? ((this.m_renderData as System.Collections.Generic.List<TDRecharge>)[0]) : (this.m_renderData as TDRecharge);

        if (this._data == null)
            return;

        this.mark_ico.enabled = this._data.Recommend == 1;
        // The bonus icon needs both a positive FirstbuyAdd and PlayerSystem.IsFirstBuy for this
        // ID.
        this.extra_ico.enabled = this._data.FirstbuyAdd > 0 && PlayerSystem.IsFirstBuy(_data.ID);
        this.name_txt.text = this._data.Name;
        this.item_img.SetSprite(ResourceManager.LoadIcon(this._data.Icon));
        this.item_img.SetNativeSize();
        if (_data.Tag == "WeekCard")
        {
            bool isShowWeek = false;
            // Only the first open event whose config tag is recharge_week decides the result,
            // since the loop stops there; if there is none, the icon stays hidden.
            foreach (System.Collections.Generic.KeyValuePair<int, p_player_event> item in ActivityFrameDataManager.m_EventDic)
            {
                if (item.Value.open == true)
                {
                    ConfigEventListLine line = ConfigManager.GetConfig<ConfigEventList>().GetLine(item.Key);
                    if (line != null && line.Tag == "recharge_week")
                    {                        
                        isShowWeek = ActivityFrameDataManager.checkEventSatus(item.Key) == 0;
                        break;
                    }
                }
            }
            first_free_ico.gameObject.TrySetActive(isShowWeek);
        }
        else if (_data.Tag == "MonthCard")
        {
            bool isShowMonth = false;
            // Same scan as for the week card, but for the first open event tagged recharge_month.
            foreach (System.Collections.Generic.KeyValuePair<int, p_player_event> item in ActivityFrameDataManager.m_EventDic)
            {
                if (item.Value.open == true)
                {
                    ConfigEventListLine line = ConfigManager.GetConfig<ConfigEventList>().GetLine(item.Key);
                    if (line != null && line.Tag == "recharge_month")
                    {
                        isShowMonth = ActivityFrameDataManager.checkEventSatus(item.Key) == 0;
                        break;
                    }
                }
            }
            first_free_ico.gameObject.TrySetActive(isShowMonth);
        }
        // Empty when AdditionalDiamond is zero or less; 50 gives "Send50Алмазы" with no spaces.
        this.extra_txt.text = this._data.AdditionalDiamond > 0 ? ("Send" + this._data.AdditionalDiamond + "Алмазы") : "";
        // While a card has days left, its remaining days replace the price, e.g. 3 days shows
        // "Осталось 3 д."; every other case shows "$" followed by PlatformCost.
        if (_data.Tag == "WeekCard" && ItemDataManager.GetWeekCardDays() > 0)
        {
            this.cost_txt.text = string.Format("Осталось {0} д.", ItemDataManager.GetWeekCardDays());
        }
        else if (_data.Tag == "MonthCard" && ItemDataManager.GetMonthCardDays() > 0)
        {
            this.cost_txt.text = string.Format("Осталось {0} д.", ItemDataManager.GetMonthCardDays());
        }
        else
        {
            this.cost_txt.text = "$" + this._data.PlatformCost;
        }

        // The header appears only when HeadTitle is non-empty.
        if (string.IsNullOrEmpty(this._data.HeadTitle))
        {
            this.headGo.TrySetActive(false);
        }
        else
        {
            this.headGo.TrySetActive(true);
            this.headTxt.text = this._data.HeadTitle;
        }
    }
}
