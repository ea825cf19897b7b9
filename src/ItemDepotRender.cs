/*
 * Renders one depot entry from a p_item. Awake caches the child widgets, adds a UIPartItemRender
 * to each child of part_group, and wires the button to dispatch "ui_double_click_depotweapon".
 * OnSetData wraps the item in CDItemData and then fills in the rarity background and name, icon,
 * durability, action-button text, bag badge, remaining time or count, weapon parts with awaken or
 * star indicators, the arsenal flag and an installment label. GetReserveTime builds the
 * installment suffix from the purchase config and the item's creation time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDepotRender : ItemRender
{

    /// <summary>
    /// Holds the last item passed to OnSetData; the click handler and GetReserveTime both read it.
    /// </summary>
    private p_item m_data;
    private Text m_txtEquipName;
    private Text m_txtRemainTime;
    private Image m_imgEquip;
    private Image m_imgBg;
    private Image m_imgBgBar;
    private Image m_bagid;
    private Image m_imgBroken;
    private Image m_imgDurability;
    private GameObject m_goDurability;
    private Transform m_tranStar;
    private Transform m_tranAwaken;
    private GameObject m_masterFlag;
    private Button m_btn;
    private Text m_btnText;
    private Transform m_part_group;
    /// <summary>
    /// One render per child of part_group, filled in order from the weapon's part list.
    /// </summary>
    private UIPartItemRender[] m_partItems;

    private Text m_phasedTxt;
    public override void Awake()
    {
        var transform2 = transform;
        m_txtEquipName = transform2.Find("txtEquipName").GetComponent<Text>();
        m_txtRemainTime = transform2.Find("txtRemainTime").GetComponent<Text>();
        m_imgBg = transform2.Find("imgBg").GetComponent<Image>();
        m_imgBgBar = transform2.Find("imgBgBar").GetComponent<Image>();
        m_imgEquip = transform2.Find("imgEquip").GetComponent<Image>();
        m_bagid = transform2.Find("bagid").GetComponent<Image>();
        m_imgBroken = transform2.Find("imgDurability/imgBroken").GetComponent<Image>();
        m_goDurability = transform2.Find("imgDurability").gameObject;
        m_imgDurability = transform2.Find("imgDurability/value").GetComponent<Image>();
        m_tranStar = transform2.Find("starGroup/star");
        m_tranAwaken = transform2.Find("awakenGroup/avatar");
        m_masterFlag = transform2.Find("MasterFlag").gameObject;
        m_btn = transform2.Find("Button").GetComponent<Button>();
        m_btnText = transform2.Find("Button/Text").GetComponent<Text>();
        m_part_group = transform2.Find("part_group");


        m_phasedTxt = transform2.Find("phasedInfo").GetComponent<Text>();
        int childCount = m_part_group.childCount;
        m_partItems = new UIPartItemRender[childCount];
        for (int i = 0; i < m_part_group.childCount; ++i)
        {
            // Each call adds a new component, so running Awake again on the same object would
            // stack duplicate renders.
            var uiPart = m_part_group.GetChild(i).gameObject.AddComponent<UIPartItemRender>();
            uiPart.SetStyle("Package", "part_frame_", 0);
            m_partItems[i] = uiPart;
        }

        // The handler is registered once and reads m_data only when clicked, so it sends whichever
        // item the latest OnSetData call set.
        UGUIClickHandler.Get(m_btn.gameObject).onPointerClick += (param0, param1) =>
        {
            GameDispatcher.Dispatch("ui_double_click_depotweapon", m_data);
        };
    }

    protected override void OnSetData(object data)
    {
        m_data = data as p_item;

        CDItemData item = new CDItemData(m_data);

        // The star group is updated before the info check, so it changes even for items without
        // config info.
        m_tranStar.gameObject.TrySetActive(PanelStrengthenMain.IsStrengthenOpen);

        // Without config info, every widget after this point keeps whatever the previous data set.
        if (item.info == null) { return; }

        var quality = item.info.RareType;
        // A RareType of 0 falls back to the quality computed by CDItemData.
        if (quality == 0) { quality = item.GetQuality(); }

        m_imgBroken.enabled = ItemDataManager.IsBrokenByUid(item.sdata.uid);
        m_goDurability.TrySetActive(item.info.SubType == "WEAPON1" || item.info.SubType == "WEAPON2");
        // Durability is mapped onto a 0 to 200 scale, so 150 fills 0.75 of the bar.
        m_imgDurability.fillAmount = 1f * item.sdata.durability / 200f;

        m_imgBg.SetSprite(ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(quality)));
        m_imgBgBar.SetSprite(ResourceManager.LoadSprite("Common", ColorUtil.GetRareColorName(quality) + "_bg"));
        m_txtEquipName.text = item.info.DispName;
        m_txtEquipName.color = ColorUtil.GetRareColor(item.info.RareType);

        if (!string.IsNullOrEmpty(item.info.Icon))
        {
            m_imgEquip.SetSprite(ResourceManager.LoadIcon(item.info.Icon), item.info.SubType);
            m_imgEquip.SetNativeSize();
            m_imgEquip.enabled = true;
        }
        else
            m_imgEquip.enabled = false;

        // An item is expired only when it has a nonzero time limit that already lies in the past;
        // a time limit of 0 means no limit.
        bool isExpire = (!(item.sdata.time_limit == 0 || item.sdata.time_limit >= TimeUtil.GetNowTimeStamp()));

        // The button appears for non-bullet equipment, items with a UseType, accessories and
        // roles; its label depends on the type and on expiry.
        if ((item.info.Type == GameConst.ITEM_TYPE_EQUIP && item.info.SubType != GameConst.WEAPON_SUBTYPE_BULLET) || (item.info.Type == GameConst.ITEM_TYPE_ITEMS && !string.IsNullOrEmpty(item.info.UseType)) || (item.info.SubType == GameConst.WEAPON_SUBTYPE_ACCESSORY) || item.info.Type == GameConst.ITEM_TYPE_ROLE)
        {
            // Branch order matters: the accessory check comes first, so an accessory of equip type
            // gets the accessory label rather than the equip one.
            if (item.info.SubType == GameConst.WEAPON_SUBTYPE_ACCESSORY)
                m_btnText.text = item.info.Type == GameConst.ITEM_TYPE_EQUIP ? "Встав." : "Расп.";
            else if (item.info.Type == GameConst.ITEM_TYPE_EQUIP )
                     m_btnText.text = isExpire ? "Продли" : "Надеть";
            else if (item.info.Type == GameConst.ITEM_TYPE_ITEMS && item.info.SubType ==  GameConst.ITEMS_SUBTYPE_MERGE)
                m_btnText.text = "Собрать";
            else if (item.info.Type == GameConst.ITEM_TYPE_ROLE && item.info.SubType == GameConst.ITEMS_SUBTYPE_HERO)
                     m_btnText.text = isExpire ? "Продли" : PlayerSystem.heroSex == 0? "Надеть" : "Снять";
            else
                m_btnText.text = isExpire ? "Продли" : "Использ.";

            m_btn.gameObject.TrySetActive(true);
            // Non-hero roles hide the button when the role is already equipped or when its camp is
            // the enemy ride type.
            if (item.info.Type == GameConst.ITEM_TYPE_ROLE && item.info.SubType != GameConst.ITEMS_SUBTYPE_HERO)
            {
                if (PlayerSystem.isEquipRole(item.sdata.uid))
                {
                    m_btn.gameObject.TrySetActive(false);
                }
                if (item.info.RoleCamp == (int)GameConst.enumRoleRide.ROLE_RIDE_TYPE_ENEMY)
                {
                    m_btn.gameObject.TrySetActive(false);
                }
            }
            //装备的装备部件
            if (item.info.Type == GameConst.ITEM_TYPE_EQUIP && item.info.SubType == "DECORATION")
            {
                // Scans the decoration slots of the selected bag; if one of them holds this item,
                // the label switches to the expiry-dependent text for a worn piece.
                for (int i = 0; i < ItemDataManager.m_bags[ItemDataManager.bagselect].decorations.Length; ++i)
                {
                    var p = ItemDataManager.GetDepotItemByUid(ItemDataManager.m_bags[ItemDataManager.bagselect].decorations[i].decoration);
                    if (p != null && p.uid == item.sdata.uid)
                    {
                        m_btnText.text = isExpire ? "Продли" : "Снять";
                    }
                }

            }

        }
        else
        {
            m_btn.gameObject.TrySetActive(false);
        }

        // The remaining-time text is shown only when item_id is nonzero.
        m_txtRemainTime.gameObject.TrySetActive(m_data.item_id != 0);

        if ((item.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 || item.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2) && ItemDataManager.IsBagHas(m_data.uid))
        {
            m_bagid.enabled = true;
            // The badge sprite name is "bag" plus the group id, so group 2 loads "bag2".
            m_bagid.SetSprite(ResourceManager.LoadSprite("Package", "bag" + ItemDataManager.GetBagGroupId(m_data.uid)));
        }
        else
            m_bagid.enabled = false;


        //时间or数量
        if (m_data.item_id != 0)
        {
            // Looks up the depot's copy by uid to read its current count and time limit.
            var thisItem = ItemDataManager.GetDepotItemByUid(m_data.uid);

            if (item.info.Type == GameConst.ITEM_TYPE_ITEMS && item.info.SubType == GameConst.ITEMS_SUBTYPE_MERGE)
            {
                // Merge parts show the owned count over the merge cost, for example "3/10 шт.".
                m_txtRemainTime.text = string.Format("{0}/{1} шт.", thisItem.item_cnt, (item.info as ConfigItemPartsLine).MergeCost);
            }
            else
            {
                // Time-based rules, including the charging cycle, show the remaining time; all
                // other rules show the count.
                m_txtRemainTime.text = item.info.AddRule == (int) GameConst.EnumItemTime.BaseTime ||
                                       item.info.AddRule == (int) GameConst.EnumItemTime.AddTime ||
                                       item.info.AddRule == (int) GameConst.EnumItemTime.chargingcycle
                    ? TimeUtil.GetRemainTimeString(thisItem.time_limit)
                    : TimeUtil.GetRemainCountString(thisItem.item_cnt);
            }
        }

        bool isHaveWeapon = item.info.SubType == "WEAPON1" || item.info.SubType == "WEAPON2";
        if (isHaveWeapon)
        {
            m_part_group.gameObject.TrySetActive(true);
            var strength = StrengthenModel.Instance.getSStrengthenDataByCode(item.info.ID);
            if (m_tranAwaken != null)
            {
                // The awaken group is shown only for an awaken level above 0, and each icon covers
                // two levels.
                m_tranAwaken.parent.gameObject.TrySetActive(strength.awaken_data != null && strength.awaken_data.level > 0);
                // For level 5, ceil(2.5) = 3 icons are shown. The first two are full; the third is
                // half, because 5 < 6.
                float length = strength.awaken_data != null ? Mathf.Ceil(strength.awaken_data.level / 2f) : 0;
                for (int i = 0; m_tranAwaken.parent.gameObject.activeSelf && i < m_tranAwaken.childCount; ++i)
                {
                    Image child = m_tranAwaken.GetChild(i).GetComponent<Image>();
                    child.gameObject.TrySetActive(i < length);
                    if (child.gameObject.activeSelf) child.fillAmount = strength.awaken_data.level < (i + 1) * 2 ? 0.5f : 1f;
                }
            }
            if (m_tranStar != null)
            {
                // Stars replace the awaken icons: they appear only when there is no awaken level
                // and strengthening is open, with one star per strengthen state.
                m_tranStar.parent.gameObject.TrySetActive((strength.awaken_data == null || strength.awaken_data.level == 0) && PanelStrengthenMain.IsStrengthenOpen);
                for (int i = 0; m_tranStar.parent.gameObject.activeSelf && i < m_tranStar.childCount; ++i)
                    m_tranStar.GetChild(i).gameObject.TrySetActive(i < strength.state);
            }
            var parts = StrengthenModel.Instance.GenWeaponPartCDData(item.sdata, strength.state);
            for (int i = 0; i < m_partItems.Length; i++)
            {
                // The part list may be shorter than the slot list or null; the extra slots receive
                // null.
                CDItemData cds = parts != null && i < parts.Length ? parts[i] : null;
                m_partItems[i].SetData(cds);
            }
        }
        else
        {
            m_part_group.gameObject.TrySetActive(false);
            if (m_tranAwaken != null) m_tranAwaken.parent.gameObject.TrySetActive(false);
            if (m_tranStar != null) m_tranStar.parent.gameObject.TrySetActive(false);
        }

        m_masterFlag.TrySetActive(m_data.is_arsenal);

        //限时购买专属信息
        p_phased_purchase_item info = ItemDataManager.GetPhasedInfoByUid(m_data.uid);
        if (info != null)
        {
            m_phasedTxt.gameObject.TrySetActive(true);
            m_phasedTxt.text = "Рассрочка" + GetReserveTime();
            return;
            
        }
        m_phasedTxt.gameObject.TrySetActive(false);

    }


    private string GetReserveTime()
    {
        p_phased_purchase_item phasedInfo = ItemDataManager.GetPhasedInfoByUid(m_data.uid);
        // The reserve period ends at the item's create_time plus the configured ReservedTime.
        ConfigPhasedPurchaseLine mallInfo = ConfigManager.GetConfig<ConfigPhasedPurchase>().GetLine(phasedInfo.mall_id);
        if (mallInfo != null)
        {
            p_item config = ItemDataManager.GetDepotItemByUid(m_data.uid);
            long time = config.create_time + mallInfo.ReservedTime;
            var remainTime = TimeUtil.GetRemainTime((uint)time);
            // Picks the largest unit that exceeds 1. For example, 30 hours left gives TotalDays
            // 1.25 and shows 1 day. Spans over 60 days give an empty suffix.
            if (remainTime.TotalDays > 1)
            {
                //大于60天理论不存在
                if (remainTime.TotalDays <= 60)
                {
                    return ":" + remainTime.Days + "д.";
                }
                else
                {
                    return "";
                }
            }
            if (remainTime.TotalHours > 1)
            {
                return ":" + remainTime.Hours + "час.";
            }
            if (remainTime.TotalMinutes > 1)
            {
                return ":" + remainTime.Minutes + "мин.а";
            }
            // With a minute or less left, the installment label that was just activated is hidden
            // again, and null is returned.
            m_phasedTxt.gameObject.TrySetActive(false);
        }
        return null;
    }
}
