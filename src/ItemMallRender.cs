/*
 * Renders one shop cell from a CDMallItem. OnSetData reads the mall config line and its item
 * config line, then sets the rarity backgrounds, role tag, icon, prices with a struck-through old
 * price, name suffix, buy button state and purchase-limit tip. When the cell is locked or has no
 * info, it hides those widgets and shows a lock icon instead. Hero card rows can have their price
 * replaced through HeroCardDataManager, and they are greyed out when the player holds a higher
 * card. Instalment rows (ShopType 8) get extra checks afterward. The three click handlers read the
 * m_data and _data that OnSetData stored last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Data for one mall cell: index and locked select the placeholder tip, black_market is passed to
/// the buy panel, and alreadBuyNo is shown against the row's LimitAmount.
/// </summary>
public class CDMallItem {
	public int index;
	public ConfigMallLine info;
	public bool black_market;
	public bool locked;
	public int alreadBuyNo;

	/// <summary>
	/// A code of zero or less leaves info null, which OnSetData renders as a placeholder cell.
	/// </summary>
	public CDMallItem(int code = 0) {
		if (code > 0) {
			this.info = ConfigManager.GetConfig<ConfigMall>().GetLine(code);
		}
	}
}

public class ItemMallRender : ItemRender
{
    /// <summary>
    /// _data is the whole cell record and m_data is its config line, which is null when _data or
    /// its info is null; both are read by the click handlers.
    /// </summary>
    private CDMallItem _data;
    public ConfigMallLine m_data;

    private Text m_txtName;
    private Text m_txtMoney;
    private Text m_txtMoneyOld;
    private Text m_txtTip;
    private Image m_imgItem;
    private Image m_imgCoin;
    private Image m_imgCoinOld;
    private Image m_imgRedline;
    private GameObject m_goBuyBtn;
    private GameObject m_goTequanBtn;
    private Image m_tips_img;
    private Text m_limitBuyTip;
    private Image m_roleTag;
    private Image m_imgBg;
    private Image m_imgBgBar;
    //分期购买
    private Text fenqiTip;
    private Image fengqiImg;


    /// <summary>
    /// Caches children by fixed path names and attaches the click handlers once; if a child is
    /// missing from the prefab, Find returns null and the GetComponent call throws.
    /// </summary>
    public override void Awake()
    {
        Transform curTrans = transform;
        m_txtName = curTrans.Find("txtEquipName").GetComponent<Text>();
        m_txtMoney = curTrans.Find("txtMoney").GetComponent<Text>();
        m_txtMoneyOld = curTrans.Find("txtMoneyOld").GetComponent<Text>();
        m_txtTip = curTrans.Find("txtTip").GetComponent<Text>();
        m_imgItem = curTrans.Find("imgEquip").GetComponent<Image>();
        m_imgCoin = curTrans.Find("imgCoin").GetComponent<Image>();
        m_imgCoinOld = curTrans.Find("imgCoinOld").GetComponent<Image>();
        m_imgRedline = curTrans.Find("imgRedline").GetComponent<Image>();
        m_goBuyBtn = curTrans.Find("Button").gameObject;
        UGUIClickHandler.Get(m_goBuyBtn).onPointerClick += OnBuyBtnClick;
        UGUIClickHandler.Get(curTrans.Find("btnSend")).onPointerClick += onSendBtnClick;
        m_goTequanBtn = curTrans.Find("btnTequan").gameObject;
        UGUIClickHandler.Get(m_goTequanBtn).onPointerClick += onTequanBtnClick;
        m_tips_img = curTrans.Find("tips_img").GetComponent<Image>();
        m_limitBuyTip = curTrans.Find("limitBuyTip").GetComponent<Text>();
        m_roleTag = curTrans.Find("roleTag").GetComponent<Image>();
        m_imgBg = curTrans.Find("imgBg").GetComponent<Image>();
        m_imgBgBar = curTrans.Find("imgBgBar").GetComponent<Image>();
        //分期
        fenqiTip = curTrans.Find("fenqitxt").GetComponent<Text>();
        fengqiImg = curTrans.Find("fengqiTime").GetComponent<Image>();
    }

    private void onSendBtnClick(GameObject target, PointerEventData eventData)
    {
        // Gifting needs the player level to reach the configured threshold; with a threshold of
        // 10, a level-9 player gets the tip, while a level-10 player opens the send panel for
        // m_data.
        int lv = ConfigMisc.GetInt("send_gift_req_level");
        if (PlayerSystem.roleData.level >= lv)
        {
            UIManager.PopPanel<PanelMallSend>(new object[] { m_data }, true, UIManager.GetPanel<PanelMall>(), LayerType.POP);
        }
        else
        {
            string text = $"На {lv} ур можно дарить предметы";
            UIManager.ShowTipPanel(text);
        }
    }
    private void onTequanBtnClick(GameObject target, PointerEventData eventData)
    {
        // The button is only active when OnSetData found a sacred prop line for this item.
        var info = ConfigManager.GetConfig<ConfigWeaponSacredProp>().GetLine(m_data.ItemId);
        UIManager.PopPanel<PanelTequan>(new object[] {info, m_data.Name });
    }

    void OnBuyBtnClick(GameObject target, PointerEventData eventData)
    {
        //如果已经达到可买最大卡牌等级，就不能购买
        var somecardindex = DataHelper.ToList(HeroCardDataManager.MallCardArray).IndexOf(_data.info.ID);
        if (somecardindex != -1)
        {
            if (somecardindex + 1 < (int)HeroCardDataManager.getHeroMaxCardType())
            {
                TipsManager.Instance.showTips("Вы не можете купить карту героя, ур которой ниже текущей");
                return;
            }
        }
        // Instalment rows open their own panel and skip both the PanelMall selection and the
        // regular buy panel.
        if (m_data.ShopType == 8)//分期有专门的弹窗
        {
            UIManager.PopPanel<PanelBuyInstallment>(new object[] { m_data }, true);
            return;
        }
        // Stores the selection on the open mall panel before the buy panel opens; for equipment it
        // also stores whether the depot already holds the item.
        if (UIManager.IsOpen<PanelMall>())
        {
            UIManager.GetPanel<PanelMall>().m_selected = m_data;
            if (ItemDataManager.GetItem(m_data.ItemId).Type == "EQUIP") UIManager.GetPanel<PanelMall>().m_nowItemHas = ItemDataManager.GetDepotItem(m_data.ItemId) != null;
        }
        // The buy panel receives the row, an empty string and the black-market flag, which is
        // false when _data is null.
        UIManager.PopPanel<PanelBuy>(new object[] { m_data,"" , _data == null ? false: _data.black_market });
    }

    /// <summary>
    /// A cell without info, such as a locked placeholder, shows the lock icon.
    /// </summary>
    protected override void OnSetData(object data)
    {
        // m_data follows _data; when either is null, the placeholder branch below is used.
        _data = data as CDMallItem;
        m_data = _data == null ? null : _data.info;
        ConfigItemLine line = m_data == null ? null : ItemDataManager.GetItem(m_data.ItemId);
        // A row whose ItemId has no item config returns here and leaves every widget as the
        // previous data set it.
        if (line == null && m_data != null)
        {
            return;
        }
        ExtendFuncHelper.TrySetActive(m_goTequanBtn, m_data != null && ConfigManager.GetConfig<ConfigWeaponSacredProp>().GetLine(m_data.ItemId) != null);
        // Rarity 0 is used for both backgrounds when there is no item line.
        ExtendFuncHelper.SetSprite(m_imgBg, ResourceManager.LoadSprite(AtlasName.Common, "itembg_" + ColorUtil.GetRareColorName(line == null ? 0 : line.RareType)));
        ExtendFuncHelper.SetSprite(m_imgBgBar, ResourceManager.LoadSprite(AtlasName.Common, ColorUtil.GetRareColorName(line == null ? 0 : line.RareType)+"_bg"));
        // NON_SALE rows hide the coin icon, the price texts and the buy button.
        var notSale = m_data != null && m_data.MoneyType == EnumMoneyType.NON_SALE;
        // 角色头像
        if (m_data != null && m_data.Type == GameConst.ITEM_TYPE_ROLE)
        {
            // Role rows with an empty or DECORATION subtype show no tag; other subtypes load a
            // sprite named by the lowercased subtype.
            if (m_data.SubType == "" || m_data.SubType == "DECORATION")
            {
                m_roleTag.enabled = false;
            }
            else
            {
                m_roleTag.enabled = true;
                ExtendFuncHelper.SetSprite(m_roleTag, ResourceManager.LoadSprite(AtlasName.Common, m_data.SubType.ToLower()));
                m_roleTag.SetNativeSize();
            }

        }
        else
        {
            m_roleTag.enabled = false;
        }

        // The full display needs an unlocked cell with config; line is non-null here because the
        // early return handled a missing item line.
        if (_data != null && !_data.locked && m_data != null)
        {
            m_tips_img.enabled = false;
            m_imgCoin.enabled = !notSale;
            ExtendFuncHelper.SetSprite(m_imgCoin, ResourceManager.LoadMoneyIcon(m_data.MoneyType));
            m_imgCoin.SetNativeSize();
            if (!string.IsNullOrEmpty(line.Icon))
            {
                ExtendFuncHelper.SetSprite(m_imgItem, ResourceManager.LoadIcon(line.Icon), line.SubType);
                m_imgItem.SetNativeSize();
                m_imgItem.enabled = true;
            }
            else
            {
                m_imgItem.enabled = false;
            }

            // Only the first price entry is used; an empty Price array gives a price of 0 and a
            // time of 0.
            int price = m_data.Price.Length > 0 ? m_data.Price[0].price : 0;
            int time = m_data.Price.Length > 0 ? (int)m_data.Price[0].time : 0;
            bool isDiscount = ItemDataManager.IsDiscount(m_data);
            m_txtMoneyOld.enabled = isDiscount && !notSale;
            m_imgRedline.enabled = isDiscount && !notSale;
            m_imgCoinOld.enabled = isDiscount && !notSale;
            if (isDiscount)
            {
                ExtendFuncHelper.SetSprite(m_imgCoinOld, ResourceManager.LoadMoneyIcon(m_data.MoneyType));
                m_imgCoinOld.SetNativeSize();
            }
            if (isDiscount)
            {
                // The old price is written before GetPrice replaces price, so the struck-through
                // text shows the undiscounted value; the red line is the text's preferred width
                // plus 8, so a 40-wide text gets a 48-by-2 line.
                m_txtMoneyOld.text = price.ToString();
                m_imgRedline.rectTransform.sizeDelta = new Vector2(m_txtMoneyOld.preferredWidth + 8, 2);
            }

            // From here on, price holds the value from GetPrice, and the hero card step below can
            // replace it again.
            price = ItemDataManager.GetPrice(m_data, price);
            m_txtMoney.enabled = notSale == false;

            //判断是否已经有了这个卡牌
            var somecardindex = DataHelper.ToList(HeroCardDataManager.MallCardArray).IndexOf(_data.info.ID);
            //默认可购买
            Util.SetGoGrayShader(m_goBuyBtn, false);
            // The label and the grey shader are reset on every call, so an upgrade label or grey
            // state from earlier data does not carry over.
            m_goBuyBtn.transform.Find("Text").GetComponent<Text>().text = "Купить";

            // The player's highest held card type as an int; a value of 0 keeps the upgrade label
            // from showing.
            int hasMaxCardIndex = (int)HeroCardDataManager.getHeroMaxCardType();
            bool isRestricted = false;
            //不可购买
            if (somecardindex != -1)
            {
                // A card below the held maximum is restricted; an equal or higher card is priced
                // by getUpCost.
                if (somecardindex + 1 < hasMaxCardIndex)
                {
                    isRestricted = true;
                }
                else
                {
                    //需要补齐差价
                    price = HeroCardDataManager.getUpCost((EnumHeroCardType)(somecardindex + 1), price, time);
                    // Row tier 3 with a held tier of 1 passes both tests and shows the upgrade
                    // label; row tier 1 with held 0, or row tier 2 with held 2, keeps the default
                    // label.
                    if (somecardindex + 1 != hasMaxCardIndex && hasMaxCardIndex != 0)
                    {
                        //隔级提示
                        m_goBuyBtn.transform.Find("Text").GetComponent<Text>().text = "Повысить ур";
                    }
                }

            }
            m_txtMoney.text = price.ToString();

            m_txtName.enabled = true;
            m_txtName.color = ColorUtil.GetRareColor(line.RareType);
            // AddRule 1 or 4 shows time as days, with 0 meaning permanent; other rules show it as
            // a count, with 0 meaning unlimited. Hero cards use the days form regardless of
            // AddRule.
            if (line.AddRule == 1 || line.AddRule == 4) m_txtName.text = $"{m_data.Name}({(time == 0 ? "имен." : time+ "д.")})";
            else m_txtName.text = $"{m_data.Name}({(time == 0 ? "Неогр." : time + "шт.")})";
            if (ItemDataManager.ItemIsHeroCard(line))
            {
                m_txtName.text = $"{m_data.Name}({(time == 0 ? "имен." : time + "д.")})";
            }
            // The item counts as owned permanently when the depot holds it with time_limit 0 and
            // its AddRule is 1.
            var ex = ItemDataManager.GetDepotItem(m_data.ItemId) != null && ItemDataManager.GetDepotItem(m_data.ItemId).time_limit == 0
                && line.AddRule == 1;//是否拥有永久物
            var isLegalVip = PlayerSystem.roleData.vip_level >= m_data.UnlockVipLevel;
            var isLegalLevel = PlayerSystem.roleData.level >= m_data.UnlockLevel;
            // The branches apply in priority order: not for sale, owned permanently, VIP-gated,
            // restricted hero card, then the plain level gate; a VIP-gated row never reaches the
            // level check.
            if (m_data.MoneyType == EnumMoneyType.NON_SALE)
            {
                ExtendFuncHelper.TrySetActive(m_goBuyBtn, false);
                ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, false);
            }
            else if (ex)
            {
                m_txtTip.text = "Получ. имен.";
                ExtendFuncHelper.TrySetActive(m_goBuyBtn, false);
                ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, true);
            }
            else if (m_data.UnlockVipLevel > 0)
            {
                if (!isLegalVip)
                {
                    // Only unlock values 1 and 2 set a tip text; other values leave the previous
                    // text in place.
                    if (m_data.UnlockVipLevel == 2)//2是vip
                    {
                        m_txtTip.text = "Для VIP-участников";
                    }
                    else if (m_data.UnlockVipLevel == 1)//1是会员
                    {
                        m_txtTip.text = "Для участников";
                    }
                }
                ExtendFuncHelper.TrySetActive(m_goBuyBtn, isLegalVip);
                ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, !isLegalVip);
            }
            else if (isRestricted)
            {
                // A restricted card still shows its button, in grey; the click handler is what
                // refuses the purchase.
                ExtendFuncHelper.TrySetActive(m_goBuyBtn, true);
                Util.SetGoGrayShader(m_goBuyBtn, true);
                ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, false);
            }
            else
            {
                if (!isLegalLevel)
                {
                    m_txtTip.text = $"{m_data.UnlockLevel} ур - доступно";
                }
                ExtendFuncHelper.TrySetActive(m_goBuyBtn, isLegalLevel);
                ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, !isLegalLevel);
            }

            // A LimitTime of 0 gives no period word, 1 gives today, 7 gives this week and any
            // other value gives this month; for example, 2 of 5 bought with LimitTime 7 shows the
            // week word followed by 2 / 5 in green.
            if (m_data.LimitAmount > 0)
            {
                string txt = "";
                if (m_data.LimitTime == 0)
                {
                    txt = "";
                }
                else if (1 == m_data.LimitTime)
                {
                    txt = "Сегодня";
                }
                else if (7 == m_data.LimitTime)
                {
                    txt = "Эта неделя";
                }
                else
                {
                    txt = "Этот месяц";
                }
                m_limitBuyTip.text = $"{txt} куплено, раз(а) - <color='#00FF00'>{_data.alreadBuyNo} / {m_data.LimitAmount}</color>";
                ExtendFuncHelper.TrySetActive(m_limitBuyTip.gameObject, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_limitBuyTip.gameObject, false);
            }
        }
        else // 解锁图标
        {
			// Hides every price and buy widget; the item image stays enabled and shows the lock
			// sprite when the cell is locked, or a null sprite otherwise.
			m_txtName.enabled = false;
		    m_imgRedline.enabled = false;
		    m_imgCoinOld.enabled = false;
            m_txtMoneyOld.enabled = false;
		    m_imgCoin.enabled = false;
		    m_txtMoney.enabled = false;
		    ExtendFuncHelper.TrySetActive(m_txtTip.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_limitBuyTip.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_goBuyBtn, false);
			m_imgItem.enabled = true;
			ExtendFuncHelper.SetSprite(m_imgItem, _data.locked ? ResourceManager.LoadSprite(AtlasName.Strengthen, "train_item_locked") : null, "");
			m_imgItem.SetNativeSize();

            // Only locked cells with index 7 or 8 get a tips sprite; any other index hides it.
            string imgName = "";
            if(_data != null && _data.locked)
            {
                if (_data.index == 7)
                {
                    imgName = "open_tips_0";
                }
                else if (_data.index == 8)
                {
                    imgName = "open_tips_2";
                }
            }
            if(!string.IsNullOrEmpty(imgName))
            {
                m_tips_img.enabled = true;
                ExtendFuncHelper.SetSprite(m_tips_img, ResourceManager.LoadSprite(AtlasName.Strengthen, imgName));
                m_tips_img.SetNativeSize();
            }
            else
            {
                m_tips_img.enabled = false;
            }
		}

        // Runs after both branches, so it also applies to locked cells and overrides the name text.
        if (m_data != null && m_data.ShopType == 8)//分期显示
        {
            // Replaces the name set earlier with the instalment label.
            m_txtName.text = $"{m_data.Name}({"Рассрочка"})";
            // CheckHeroType can hide the buy button that the main branch showed, so it has to run
            // after that branch.
            CheckHeroType();//如果玩家卡牌类型够了

            CheckBuyFengqi();
        }
        else
        {
            ExtendFuncHelper.TrySetActive(fengqiImg.gameObject, false);
            ExtendFuncHelper.TrySetActive(fenqiTip.gameObject, false);
        }

    }
    private void CheckHeroType()
    {
        // The phased purchase line is keyed by mall ID. The button shows only when the held card
        // type reaches HeroCardType; otherwise the tip names the required card for types 1 to 3.
        ConfigPhasedPurchaseLine line = ConfigManager.GetConfig<ConfigPhasedPurchase>().GetLine(m_data.ID);
        var mymaxcardtype = HeroCardDataManager.getHeroMaxCardType();
        if ((int)mymaxcardtype >= line.HeroCardType)
        {
            ExtendFuncHelper.TrySetActive(m_goBuyBtn, true);
            ExtendFuncHelper.TrySetActive(fenqiTip.gameObject, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goBuyBtn, false);
            ExtendFuncHelper.TrySetActive(fenqiTip.gameObject, true);
            if (line.HeroCardType == 1) fenqiTip.text = "<color=orange>карта героя</color>доступна";
            if (line.HeroCardType == 2) fenqiTip.text = "<color=orange>карта супергероя</color>доступна";
            if (line.HeroCardType == 3) fenqiTip.text = "<color=orange>карта легенды</color>доступна";
        }
    }
    private void CheckBuyFengqi()
    {
        // When a phased record exists for this mall row, a badge is shown whose sprite name ends
        // in phased_number; for example, 2 gives fengqi2.
        var info = ItemDataManager.GetPhasedInfoByMallId(m_data.ID);
        if (info != null)
        {
            ExtendFuncHelper.TrySetActive(fengqiImg.gameObject, true);
            ExtendFuncHelper.SetSprite(fengqiImg, ResourceManager.LoadSprite(AtlasName.Package, "fengqi" + info.phased_number.ToString()));
        }
        else
        {
            ExtendFuncHelper.TrySetActive(fengqiImg.gameObject, false);
        }
    }
}
