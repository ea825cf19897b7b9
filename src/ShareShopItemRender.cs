/*
 * Draws one mall entry in the share panel's shop list. OnSetData fills the icon, name, price and
 * time mark from a ConfigMallLine, then shows either the price or a status text.
 * IsPermanentLimitBuy checks the player's depot copy of the item, and IsReachLimitAmount compares
 * the purchase counts held by the open PanelShare with the line's limit. CanBuy combines both
 * checks, and PanelShare asks it before opening the buy dialog.
 */
using UnityEngine;
using UnityEngine.UI;

// 活动界面商城商品物品列表元素
class ShareShopItemRender : ItemRender
{
    /// <summary>
    /// Null when the data passed in is not a ConfigMallLine; the limit checks assume it is set.
    /// </summary>
    private ConfigMallLine _data;
    
    public Image item_img;
    public Text item_txt;
    public Image mark_img;
    public Text cost_txt;
    public Text status_txt;

    public override void Awake()
    {
        this.item_img = transform.Find("item_img").GetComponent<Image>();
        this.mark_img = transform.Find("mark_img").GetComponent<Image>();
        this.item_txt = transform.Find("item_txt").GetComponent<Text>();
        this.cost_txt = transform.Find("cost_txt").GetComponent<Text>();
        this.status_txt = transform.Find("status_txt").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        this._data = data as ConfigMallLine;
        if (this._data == null)
            return;

        var itemData = ItemDataManager.GetItem(this._data.ItemId);

        // Main weapons and daggers are scaled to 0.7; other items are set back to 1, since
        // otherwise a scale left from earlier data would stay.
        if (itemData != null && 
            (itemData.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 ||
            itemData.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2 || 
            itemData.SubType == GameConst.WEAPON_SUBTYPE_DAGGER))
            this.item_img.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        else
            this.item_img.rectTransform.localScale = Vector3.one;
        ExtendFuncHelper.SetSprite(this.item_img, ResourceManager.LoadIcon(itemData.Icon), itemData.SubType);
        this.item_img.SetNativeSize();
        this.item_txt.text = this._data.Name;
        // Only the first price entry is used.
        var priceItem = this._data.Price != null ? this._data.Price[0] : null;
        
        if (priceItem != null)
        {
            // 价格
            this.cost_txt.text = priceItem.price.ToString();
            ExtendFuncHelper.TrySetActive(this.mark_img.gameObject, true);
            // Time 7 shows the time-limit mark, time 0 shows the permanent mark, and any other
            // value hides the mark.
            if (priceItem.time == 7) //限时活动
            {
                ExtendFuncHelper.SetSprite(this.mark_img, ResourceManager.LoadSprite("Event", "time_limit"));
            }
            else if (priceItem.time == 0) //永久有效
            {
                ExtendFuncHelper.SetSprite(this.mark_img, ResourceManager.LoadSprite("Event", "time_forever"));
            }
            else
                ExtendFuncHelper.TrySetActive(this.mark_img.gameObject, false);
        }
        else
        {
            this.cost_txt.text = "0";
            ExtendFuncHelper.TrySetActive(this.mark_img.gameObject, false);
        }

        // An owned item that matches IsPermanentLimitBuy shows the owned status instead of a
        // price; otherwise the purchase limit decides.
        if (this.IsPermanentLimitBuy())
        {
            ExtendFuncHelper.TrySetActive(this.cost_txt.gameObject, false);
            this.status_txt.text = "Уже есть";
            ExtendFuncHelper.TrySetActive(this.status_txt.gameObject, true);
        }
        else
        {
            bool isReach = this.IsReachLimitAmount();
            ExtendFuncHelper.TrySetActive(this.cost_txt.gameObject, !isReach);
            ExtendFuncHelper.TrySetActive(this.status_txt.gameObject, isReach);
            if (isReach)
                this.status_txt.text = "Сегодня уже купили:" + this._data.LimitAmount + "/" + this._data.LimitAmount;
        }
    }

    // 是否为到期后不再供购买的商品
    private bool IsPermanentLimitBuy()
    {
        // Returns true only for equipment or role items whose AddRule is not 4, when the player
        // holds a depot copy and GetRemainTimeType of its time_limit is 0.
        var item = ItemDataManager.GetDepotItem(this._data.ItemId);
        var itemData = ItemDataManager.GetItem(this._data.ItemId);

        if (itemData.Type == GameConst.ITEM_TYPE_EQUIP || itemData.Type == GameConst.ITEM_TYPE_ROLE)
        {
            if (itemData.AddRule != 4)
            {
                if (item != null)
                {
                    if (TimeUtil.GetRemainTimeType(item.time_limit) == 0)
                        return true;
                }
            }
        }
        return false;
    }

    public bool CanBuy()
    {
        return (this.IsReachLimitAmount() == false && !this.IsPermanentLimitBuy());
    }

    private bool IsReachLimitAmount()
    {
        // A limit of 0 means no limit, and a closed panel or a missing record also returns false.
        // With a limit of 3 and a recorded amount of 3, it returns true.
        var panel = UIManager.GetPanel<PanelShare>();
        var limitAmount = this._data.LimitAmount;
        var id = this._data.ID;

        if (panel != null)
        {
            if (limitAmount != 0 && panel.MallAmoutDic.ContainsKey(id) && panel.MallAmoutDic[id] >= limitAmount)
                return true;
        }
        return false;
    }
}
