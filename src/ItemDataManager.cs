/*
 * Keeps the client's copy of the player's depot items (m_items) and equipment bag groups (m_bags),
 * and answers lookups that join them with the item and mall config tables. Full arrays arrive
 * through UpdateItemData(p_item[], p_bag[]). Single items and bags are merged in by uid or
 * group_id. Each item merge can schedule gift-bag auto-use, record gains into
 * item_added_temp_record, re-equip expired gear and pop a reward panel. GetItem resolves an item
 * id by probing several config tables in a fixed order, and most other queries go through it. The
 * Toc_ handlers apply server messages to this shared static state, including the installment list
 * phasedItemList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具管理类
/// </summary>
public static class ItemDataManager
{
    /// <summary>
    /// Reason codes a caller can pass to ResetTempAddedRecord, so that UpdateItemData records gains
    /// arriving with the same reason. They are static fields, not constants, so they can be
    /// reassigned at run time.
    /// </summary>
    public static int UPDATE_REASON_LOTTERY = 1010;      //重置抽奖
    public static int UPDATE_REASON_NEWLOTTERY = 1011;      //重置新版抽奖
    public static int UPDATE_REASON_EQUIP_BOX = 1001;       //随机装备盒
    public static int UPDATE_REASON_RANDOM_BOX = 1041;      //随机装备盒
   
    /// <summary>
    /// 需要换货的道具
    /// </summary>
    public static List<p_item> renewlist = new List<p_item>();
    /// <summary>
    /// 已经换货的道具
    /// </summary>
    public static List<p_item> hasrenewedlist = new List<p_item>();
    public const int MAX_DURABILITY = 200;

    //服务器物品
    public static p_item[] m_items = new p_item[0];		//物品数据
    /// <summary>
    /// Searched by group_id almost everywhere. Toc_player_unequip_decoration instead indexes it as
    /// group - 1, which relies on group n sitting at index n - 1.
    /// </summary>
    public static p_bag[] m_bags = new p_bag[0];		//背包装备数据

    /// <summary>
    /// Built on the first call to GetWeaponItemByMaterial and reused on every later call.
    /// </summary>
    private static Dictionary<int, ConfigItemWeaponLine> m_materialToWeaponDic;

    /// <summary>
    /// 临时记录(根据类型记录获得装备和道具)
    /// <param key="int">记录类型 1 转换成蓝色徽章 </param>
    /// </summary>
    public static KeyValue<int, List<ItemInfo>> item_added_temp_record = new KeyValue<int, List<ItemInfo>>() { key = 0, value = new List<ItemInfo>() };

    /// <summary>
    /// 重置临时记录
    /// </summary>
    public static void ResetTempAddedRecord(int reason = 0)
    {
        // Setting the key and clearing the list together starts a fresh capture. Call this before
        // the server action whose resulting item updates should be collected.
        item_added_temp_record.key = reason;
        item_added_temp_record.value.Clear();
    }

    /// <summary>
    /// 周卡剩余天数
    /// </summary>
    public static int GetWeekCardDays()
    {
        return GetCardDays(5238);
    }

    /// <summary>
    /// 月卡剩余天数
    /// </summary>
    public static int GetMonthCardDays()
    {
        return GetCardDays(5239);
    }

    private static int GetCardDays(int itemId)
    {
        // Looks only at the first depot entry with this item id, via GetDepotItem, and returns 0
        // when the player has none.
        p_item card = GetDepotItem(itemId);
        if (card != null)
        {
            // Remaining seconds are rounded up to whole days. For example, 90000 s gives 90000 /
            // 86400 ≈ 1.04, which rounds up to 2, while exactly 86400 s gives 1.
            return Mathf.CeilToInt((float)TimeUtil.GetRemainTime(card.time_limit).TotalSeconds / 86400f);
        }
        return 0;
    }

    /// <summary>
    /// 更新道具信息
    /// </summary>
    public static void UpdateItemData(p_item[] depot = null, p_bag[] bags = null)
    {
        // A null argument keeps the current array, so the same call serves item-only, bag-only or
        // combined refreshes.
        if (depot != null)
        {
            // The event coin count from the role data is written into the fake item and appended
            // on every full depot update. The coin therefore shows up in depot queries like a
            // normal item.
            FakeItem.EVENTCOIN_002.item_cnt = PlayerSystem.roleData.eventcoin_002;
            m_items = Util.ArrayConcat(depot, FakeItem.EVENTCOIN_002);
        }
        if (bags != null)
        {
            m_bags = bags;
        }

        // Runs over every held item, not just the ones in this update. ChangeOverdueItem may send
        // equip requests for expired gear that sits in a bag.
        for (int i = 0; i < m_items.Length; i++)
        {
            ChangeOverdueItem(m_items[i]);
        }
    }

    /// <summary>
    /// 更新背包道具
    /// </summary>
    /// <param name="bag">背包道具</param>
    public static void UpdateItemData(p_bag bag)
    {
        if (bag == null)
            return;

        // Replaces the bag with the matching group_id in place and stops there; a group not seen
        // before is appended at the end.
        for (int i = 0; i < m_bags.Length; i++)
        {
            if (m_bags[i].group_id == bag.group_id)
            {
                m_bags[i] = bag;
                return;
            }
        }

        m_bags = Util.ArrayConcat(m_bags, bag);
    }
    
    /// <summary>
    /// 更新道具信息
    /// </summary>
    public static void UpdateItemData(p_item item,int reason=0)
    {
        // Merges one server item into m_items by uid, then reacts to the change. The reactions are
        // auto-using gift bags, recording gains, replacing expired gear, showing the gain popup
        // and refreshing the strengthen bubble.
        if (item == null)
            return;

        p_item old = null;
        // old keeps the previous snapshot of the same uid. The branches below compare the new
        // counts and time limits against it.
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].uid == item.uid)
            {
                old = m_items[i];
                m_items[i] = item;
                break;
            }
        }

        // A uid not seen before is appended. A new gift-bag-like item with AutoUseGift set
        // schedules one AutoUseGiftBag call per unit, each after 0.5 s; for example, item_cnt 3
        // schedules three calls.
        if (old == null)
        {
            m_items = Util.ArrayConcat(m_items, item);
            ConfigItemLine ItemCfg = GetItem(item.item_id);
            var cfg = ItemCfg as ConfigItemOtherLine;
            if(cfg != null && cfg.AutoUseGift==1 && (cfg.UseType== "use_giftbag" || cfg.UseType== "animal_weapons" || cfg.UseType == "random"))
            {
                for(int i = 0; i < item.item_cnt; ++i)
                {
                    TimerManager.SetTimeOut(0.5f, () =>
                    {
                        PanelRewardItemTipsWithEffect.AutoUseGiftBag(item.item_id);
                    }, false);
                }
            }
        }
        else
        {
            // An existing uid triggers auto-use only when its count or time limit went up. The
            // loop runs item_cnt - old.item_cnt times, so a rise in time limit alone (count
            // difference 0) schedules nothing.
            if (item.item_cnt > old.item_cnt || item.time_limit > old.time_limit)
            {
                ConfigItemLine ItemCfg = GetItem(item.item_id);
                var cfg = ItemCfg as ConfigItemOtherLine;
                if(cfg != null && cfg.AutoUseGift==1)
                {
                    if (cfg.UseType == "use_giftbag" || cfg.UseType == "animal_weapons" || cfg.UseType == "random")
                    {
                        for(int i = 0; i < item.item_cnt-old.item_cnt; ++i)
                        {
                            TimerManager.SetTimeOut(0.5f, () =>
                            {
                                PanelRewardItemTipsWithEffect.AutoUseGiftBag(item.item_id);
                            }, false);
                        }
                    }
                }
            }
        }

        // Gains are recorded only while a capture with this same reason is active (see
        // ResetTempAddedRecord).
        if (reason > 0 && item_added_temp_record.key == reason)
        {
            if (old == null)
            {
                // For a new item the days are the whole span from creation, rounded up, or 0 when
                // it has no time limit. For example, time_limit - create_time = 259200 gives 3.
                item_added_temp_record.value.Add(new ItemInfo() { ID = item.item_id, cnt = item.item_cnt, day = item.time_limit == 0 ? 0 : (int)Mathf.Ceil(((float)(item.time_limit - item.create_time)) / 86400) });
            }
            else if(item.item_cnt > old.item_cnt || (old.time_limit != 0 && item.time_limit > old.time_limit) || (item.time_limit == 0))
            {
                item_added_temp_record.value.Add(new ItemInfo() { ID = item.item_id, cnt = item.item_cnt - old.item_cnt, day = item.time_limit == 0 ? 0 : (int)Mathf.Ceil((float)(item.time_limit - old.time_limit) / 86400) });
            }
        }

        // Runs before the popup logic, so an expired item's replacement request still goes out
        // when the method returns early below.
        ChangeOverdueItem(item);
        ConfigItemLine itemCfg = GetItem(item.item_id);
        // Equipment other than bullets and accessories, and hero cards, are the only kinds that
        // can open the gain popup; material items instead refresh the strengthen bubble.
        if ((itemCfg.Type == GameConst.ITEM_TYPE_EQUIP &&
                itemCfg.SubType != GameConst.WEAPON_SUBTYPE_BULLET &&
                itemCfg.SubType != GameConst.WEAPON_SUBTYPE_ACCESSORY)
            || ItemIsHeroCard(itemCfg))
        {
            // The popup is for newly seen uids. A hero card also qualifies on any update whose
            // count is non-zero.
            if (old == null || (ItemIsHeroCard(itemCfg) && item.item_cnt != 0))
            {
                // While PanelLottery is open, a role-specific PlayerPrefs key decides this. If the
                // key is already set the method returns at once; otherwise the key is written and
                // saved before the panel check below.
                if (UIManager.IsOpen<PanelLottery>())
                {
                    if (PlayerPrefs.HasKey("PanelLottery_PanelChooseGroup_" + PlayerSystem.roleId))//选过了
                    {
                        return;
                    }
                    else//没选过
                    {
                        PlayerPrefs.SetInt("PanelLottery_PanelChooseGroup_" + PlayerSystem.roleId, 1);
                        PlayerPrefs.Save();
                    }

                }

                // Any of these panels being open, or the settle screen showing, suppresses the
                // popup so it does not cover them.
                if (UIManager.IsOpen<PanelRoleSelect>()
                    || UIManager.IsOpen<PanelEvent>()
                    || UIManager.IsOpen<PanelTaskNewHand>()
                    || UIManager.IsOpen<PanelLottery>()
                    || UIManager.IsOpen<PanelRechargeMember>()
                    || PanelSettle.isShowSerttle
                    || UIManager.IsOpen<PanelLotteryNew>()
                    || UIManager.IsOpen<PanelSevenDayReward>()
                    || UIManager.IsOpen<PanelSubWelfare>()
                    || UIManager.IsOpen<PanelCorpsTask>()
                    )
                {
                    return;
                }
                // With the depot open, only updates carrying reason 1032 get the popup.
                if (UIManager.IsOpen<PanelDepot>())
                {
                    if (reason != 1032)
                    {
                        return;
                    }
                }

                ItemInfo TempItemInfo = new ItemInfo();
                TempItemInfo.cnt = item.item_cnt;
                TempItemInfo.ID = item.item_id;
                // The popup's day value comes from ItemInfo.TimeLimitToTime, unlike the temp
                // record above, which computes its days here.
                TempItemInfo.day = ItemInfo.TimeLimitToTime(item.time_limit);
                PanelRewardItemTipsWithEffect.DoShow(new ItemInfo[] { TempItemInfo },true);
            }
        }
        else if (itemCfg.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            // The bubble is written only when the computed state differs from the current one. It
            // is lit only if an upgrade is possible and PanelStrengthenMain.Lev is not below
            // OpenLv.
            bool can = StrengthenModel.Instance.canUpgradeNow();
            if (can != BubbleManager.HasBubble("StrengthenUpgrade"))
            {
                BubbleManager.SetBubble("StrengthenUpgrade", can && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv));
            }
        }
    }

    /// <summary>
    /// 是否是身份卡 
    /// </summary>
    /// <returns></returns>
    public static bool ItemIsHeroCard(ConfigItemLine cfg)
    {
        // A null config counts as not a hero card, so callers can pass GetItem results straight
        // in.
        if (cfg == null)
            return false;
        return (cfg.Type == GameConst.ITEM_TYPE_ITEMS && cfg.SubType == "HEROCARD");
    }

    public static bool ItemIsHeroCard(int itemId)
    {
        // Same test as the overload above, after resolving the config through GetItem; an unknown
        // id returns false.
        ConfigItemLine cfg = GetItem(itemId);
        if (cfg == null)
            return false;
        return (cfg.Type == GameConst.ITEM_TYPE_ITEMS && cfg.SubType == "HEROCARD");
    }

    /// <summary>
    /// 更新换货清单
    /// </summary>
    /// <param name="item"></param>
    public static void UpdateRenewList(p_item item)
    {
        // Removes every entry with the same item_id from both lists, and dispatches
        // "buy_item_update" even when nothing matched. The i-- revisits the slot that the next
        // element shifted into: [A, A, B] with A removed goes to [A, B], back to index 0, and then
        // to [B].
        for (int i = 0; i < renewlist.Count; i++)
        {
            if (renewlist[i].item_id == item.item_id)
            {
                renewlist.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < hasrenewedlist.Count; i++)
        {
            if (hasrenewedlist[i].item_id == item.item_id)
            {
                hasrenewedlist.RemoveAt(i);
                i--;
            }
        }
        GameDispatcher.Dispatch("buy_item_update");
    }

    /// <summary>
    /// 舍弃道具
    /// </summary>
    /// <param name="id">道具UID</param>
    public static void SendDelItem(int id)
    {
        // Only sends the request. The local array changes when the server answers through
        // Toc_item_del, which calls DeleteItemData.
        tos_player_del_item req = new tos_player_del_item();
        req.uid = id;
        NetLayer.Send(req);
    }

    /// <summary>
    /// 替换过期道具
    /// </summary>
    /// <param name="pitem">操作的道具</param>
    private static void ChangeOverdueItem(p_item pitem)
    {
        // Acts only when GetRemainTimeType reports -1 for this item and the item sits in a bag
        // group. Group id 0 means the item is in no bag.
        if (TimeUtil.GetRemainTimeType(pitem.time_limit) == -1)
        {
            int groupId = GetBagGroupId(pitem.uid);

            if (groupId == 0)
                return;

            ConfigItemLine cfl = GetItem(pitem.item_id);
            // Each slot subtype gets a request that equips a fixed default item id into the same
            // group. Subtypes other than these four send nothing.
            if (cfl.SubType == "WEAPON1")
            {
                p_item item = GetDepotItem(1003);
                // For WEAPON1 the request is skipped when that default item is already in some
                // bag.
                if (IsBagHas(item.uid))
                    return;

                NetLayer.Send(new tos_player_equip_item() { group = groupId, uid = GetDepotItem(1003).uid });
                return;
            }
            if (cfl.SubType == "WEAPON2")
            {
                NetLayer.Send(new tos_player_equip_item() { group = groupId, uid = GetDepotItem(1601).uid });
                return;
            }
			if (cfl.SubType == "DAGGER")
			{
				NetLayer.Send(new tos_player_equip_item() { group = groupId, uid = GetDepotItem(1701).uid });
				return;
			}
			if (cfl.SubType == "GRENADE")
			{
				NetLayer.Send(new tos_player_equip_item() { group = groupId, uid = GetDepotItem(1801).uid });
				return;
			}
		}
	}

	public static void DeleteItemData(int uid)
	{
		// Removes only the first entry with this uid; an unknown uid leaves the array unchanged.
		for (int i = 0; i < m_items.Length; i++)
		{
			if (m_items[i].uid == uid)
			{
				m_items = Util.ArrayDelete(m_items, i);
				break;
			}
		}
	}
   
    /// <summary>
    /// 根据道具类型,子类型,获取道具列表
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="subtype">子类型</param>
    /// <returns></returns>
    public static p_item[] GetDepotItemsByType(string type, string subtype)
    {
        // The type must match exactly; subtype "ALL" accepts every subtype of that type.
        List<p_item> result = new List<p_item>();

        for (int i = 0; i < m_items.Length; i++)
        {
            ConfigItemLine cfg = GetItem(m_items[i].item_id);
            if (cfg.Type == type)
            {
                if (subtype == "ALL" || cfg.SubType == subtype)
                {
                    result.Add(m_items[i]);
                }
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// 根据商店类型,子类型,获取道具列表
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="subtype">子类型</param>
    /// <returns></returns>
    public static p_item[] GetDepotItemsByMallType(string type, string subtype)
    {
        // Fragments are matched by the mall line of the weapon they merge into, so they take a
        // separate path.
        if (type == "FRAGMENT")
        {
            return GetDepotItemsPartsByMallType(subtype);
        }

        List<p_item> result = new List<p_item>();

        ConfigMall cfg = ConfigManager.GetConfig<ConfigMall>();
        // Decorations are found by the mall pair ROLE/DECORATION and then filtered by the Part
        // field of the decoration config, not by the mall subtype.
        if (type == "DECORATION")//特殊处理，动作表情为同一个类型
        {
            for (int i = 0; i < m_items.Length; i++)
            {
                ConfigMallLine mallClg = cfg.GetMallLine(m_items[i].item_id, -1);
                if (mallClg != null)
                {
                    if (mallClg.Type == "ROLE" && mallClg.SubType == "DECORATION")
                    {
                        if (subtype != "ALL")
                        {
                            ConfigItemDecorationLine itemClg = ConfigManager.GetConfig<ConfigItemDecoration>().GetLine(m_items[i].item_id);
                            if (itemClg.Part == subtype)
                            {
                                result.Add(m_items[i]);
                            }
                        }
                        else
                        {
                            result.Add(m_items[i]);
                        }
                    }
                }
            }

            return result.ToArray();
        }
        // Mall lines with subtype DECORATION are skipped on this general path, so decorations
        // appear only through the branch above.
        for (int i = 0; i < m_items.Length; i++)
        {
            ConfigMallLine mallClg = cfg.GetMallLine(m_items[i].item_id, -1);
            if (mallClg != null)
            {
                if (mallClg.Type == type)
                {
                    if (subtype == "ALL" || mallClg.SubType == subtype)
                    {
                        if (mallClg.SubType != "DECORATION")//特殊处理，动作表情为同一个类型
                            result.Add(m_items[i]);
                    }
                }
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Each parts item is mapped through MergeItem to the item it merges into, and filtered by that
    /// item's mall line, which must be of type WEAPON.
    /// </summary>
    public static p_item[] GetDepotItemsPartsByMallType(string subtype)
    {
        List<p_item> result = new List<p_item>();

        ConfigMall cfg = ConfigManager.GetConfig<ConfigMall>();

        for (int i = 0; i < m_items.Length; i++)
        {
            var itemClg = GetItem(m_items[i].item_id);
            if (itemClg is ConfigItemPartsLine)
            {
                var mallClg = cfg.GetMallLine((itemClg as ConfigItemPartsLine).MergeItem, -1);
                if (mallClg != null)
                {
                    if (mallClg.Type == "WEAPON")
                    {
                        if (subtype == "ALL" || mallClg.SubType == subtype)
                        {
                            result.Add(m_items[i]);
                        }
                    }
                }
            }
        }
        
        return result.ToArray();
    }

    /// <summary>
    /// Returns -2 when the target gun is already owned permanently and its AddRule is not 4, 0 when
    /// enough parts are held, and -1 otherwise. For example, MergeCost "30" with item_cnt 12 and no
    /// gun owned starts at 0 and ends at -1.
    /// </summary>
    public static int isItemPartsCanMerge(p_item pItem)
    {
        int state = -1;
        ConfigItemPartsLine PartsCfg = ConfigManager.GetConfig<ConfigItemParts>().GetLine(pItem.item_id);
        p_item GunItem = GetDepotItem(PartsCfg.MergeItem);
        if (GunItem == null)
        {
            state = 0;
        }
        else
        {
            ConfigItemLine GunItemCfg = GetItem(GunItem.item_id);
            // A gun that is only time-limited, or whose AddRule is 4, still allows merging.
            state = (GunItemCfg.AddRule == 4 || GunItem.time_limit > 0) ? 0 : -2;
        }
        // MergeCost is a config string resolved for the current language and parsed as an integer.
        if (PartsCfg != null && pItem.item_cnt >= int.Parse(Util.GetCfgStrByLang(PartsCfg.MergeCost)))
        {
            if (state != -2)
                state = 0;
        }
        else if (state == 0)
        {
            state = -1;
        }
        return state;
    }

    /// <summary>
    /// 获取续费道具列表
    /// </summary>
    /// <returns></returns>
    public static bool CheckReNewList()
    {
        // Returns true only if this call added at least one entry, not if renewlist already held
        // some.
        bool result = false;
        for (int i = 0; i < m_items.Length; i++)
        {
            // An item is queued only once, is skipped if its item_id was already renewed, and is
            // queued only while its cached mall line (cfm) is on sale.
            if (TimeUtil.CheckItemRemainTime(m_items[i].time_limit))
            {
                if (renewlist.Contains(m_items[i]))
                {
                    continue;
                }
                else if (checkhasRenewed(m_items[i]))
                {
                    continue;
                }
                ConfigMallLine itemMallLine = cfm.GetMallLine(m_items[i].item_id, 0);
                if (itemMallLine != null)
                {
                    if (IsSale(itemMallLine))
                    {
                        renewlist.Add(m_items[i]);
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 是否续费过
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool checkhasRenewed(p_item item)
    {
        // Matches by item_id, not uid, so renewing one copy counts for every copy of that item.
        for (int i = 0; i < hasrenewedlist.Count; i++)
        {
            if (hasrenewedlist[i].item_id == item.item_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据道具标签返回道具
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static p_item[] GetDepotItemsByTags(params EnumItemTag[] tags)
    {
        List<p_item> result = new List<p_item>();
        for (int i = 0; i < m_items.Length; i++)
        {
            ConfigItemLine itemClg = GetItem(m_items[i].item_id);
            // Items with no tags are left out before CheckTags is consulted.
            if (itemClg != null && itemClg.Tags.Length > 0 && itemClg.CheckTags(tags))
            {
                result.Add(m_items[i]);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// 获得可穿的枪械
    /// </summary>
    public static p_item[] GetMasterGunItemByType(int type = 0)
    {
        // type 0 takes both WEAPON1 and WEAPON2, 1 takes only WEAPON1, 2 takes only WEAPON2, and
        // any other value returns an empty array. Each candidate must also pass checkMasterPutGun.
        List<p_item> gunsTemp = new List<p_item>();

        for (int i = 0; i < m_items.Length; i++)
        {
            p_item item = m_items[i];
            var tempItemWeapon = GetItem(item.item_id) as ConfigItemWeaponLine;
            if (tempItemWeapon != null)
            {    
                bool flagSubtype = false;
                switch (type)
                {
                    case 0:
                        if (tempItemWeapon.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 ||
                            tempItemWeapon.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2)
                            flagSubtype = true;
                        break;
                    case 1:
                        if (tempItemWeapon.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1)
                            flagSubtype = true;
                        break;
                    case 2:
                        if (tempItemWeapon.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2)
                            flagSubtype = true;
                        break;
                    default:
                        break;
                }

                if (flagSubtype)
                    if (checkMasterPutGun(item)) gunsTemp.Add(item);
            }
        }

        return gunsTemp.ToArray();
    }

    /// <summary>
    /// 检测设置枪械的条件_是否是初始枪械，是否有效，
    /// </summary>
    /// <returns></returns>
    public static bool checkMasterPutGun(p_item pItem)
    {
        // Excludes two fixed item ids and anything already equipped in a bag.
        if (pItem.item_id == 1003 || pItem.item_id == 1601)
            return false;
        if (ItemDataManager.IsBagHas(pItem.uid))
            return false;
        // 永久
        if (pItem.time_limit == 0) return true;
        else if (pItem.time_limit > 0)
        {
            if (TimeUtil.GetRemainTime(pItem.time_limit).TotalHours >= 24)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 根据ID获取道具信息
    /// </summary>
    /// <param name="itemId">道具ID</param>
    /// <returns></returns>
    public static ConfigItemLine GetItem(int itemId)
    {
        // Tables are probed in a fixed order: weapon, bullet, armor, role, other, accessories,
        // parts, decoration. The first hit wins, so an id present in two tables resolves to the
        // earlier one. Callers cast the result to the subtype they expect.
        ConfigItemLine cfg = null;
        cfg = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemBullet>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemArmor>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemRole>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemOther>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemAccessories>().GetLine(itemId);

        if (cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemParts>().GetLine(itemId);

        if(cfg == null)
            cfg = ConfigManager.GetConfig<ConfigItemDecoration>().GetLine(itemId);
        
        // An unknown non-zero id logs an error and returns null; id 0 returns null without
        // logging.
        if(cfg == null && itemId != 0)
            Logger.Error("道具不存在：" + itemId);

        return cfg;
    }

    /// <summary>
    /// 根据商城武器子类型获取材料
    /// </summary>
    /// <returns></returns>
    public static ConfigItemOtherLine[] GetMaterialItemsByWeaponMallSubType(string subtype)
    {
        List<ConfigItemOtherLine> itemList = new List<ConfigItemOtherLine>();

        ConfigMall configMall = ConfigManager.GetConfig<ConfigMall>();
        ConfigItemOtherLine[] configItemOtherArr = ConfigManager.GetConfig<ConfigItemOther>().m_dataArr;
        for (int i = 0; i < configItemOtherArr.Length; i++)
        {
            if (configItemOtherArr[i].Type == GameConst.ITEM_TYPE_MATERIAL)
            {
                // Each material is mapped to its weapon through GetWeaponItemByMaterial, and that
                // weapon's mall subtype decides the filter; "ALL" accepts any material whose
                // weapon has a mall line.
                ConfigMallLine mallLine = configMall.GetMallLine(GetWeaponItemByMaterial(configItemOtherArr[i].ID).ID, 0);
                if (mallLine != null)
                {
                    if (mallLine.SubType == subtype || subtype == "ALL")
                        itemList.Add(configItemOtherArr[i]);
                }
            }
        }
        return itemList.ToArray();
    }

    /// <summary>
    /// 通过材料获取对应武器
    /// </summary>
    public static ConfigItemWeaponLine GetWeaponItemByMaterial(int itemId)
    {
        if (m_materialToWeaponDic == null)
        {
            m_materialToWeaponDic = new Dictionary<int, ConfigItemWeaponLine>();
            ConfigItemWeapon weaponConfig = ConfigManager.GetConfig<ConfigItemWeapon>();
            ConfigWeaponStrengthenStateLine[] configWeaponStrengthenStateArr = ConfigManager.GetConfig<ConfigWeaponStrengthenState>().m_dataArr;
            // Keyed by the DisplayStuff of each strengthen-state row. When several rows share one
            // material, the row read last wins. The stored value is whatever the weapon config
            // returns for that row's Weapon id.
            for (int i = 0; i < configWeaponStrengthenStateArr.Length; i++)
            {
                m_materialToWeaponDic[configWeaponStrengthenStateArr[i].DisplayStuff] = weaponConfig.GetLine(configWeaponStrengthenStateArr[i].Weapon);
            }
        }
        // Returns null for a material with no strengthen-state row.
        if (!m_materialToWeaponDic.ContainsKey(itemId)) return null;
        return m_materialToWeaponDic[itemId];
    }

    /// <summary>
    /// 通过uid获取道具信息
    /// </summary>
    public static ConfigItemLine GetItemByUid(int uid)
    {
        // Returns null when no depot item has this uid; otherwise the result is the same as
        // GetItem on that item's id.
        p_item item= GetDepotItemByUid(uid);
        if (item == null) return null;
        return GetItem(item.item_id);
    }

    /// <summary>
    /// 通过道具ID获取武器信息
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static ConfigItemWeaponLine GetItemWeapon(int itemId)
    {
        return GetItem(itemId) as ConfigItemWeaponLine;
    }

    /// <summary>
    /// 根据品质类型获取材料列表
    /// </summary>
    /// <param name="rareType"></param>
    /// <returns></returns>
    public static ConfigItemOtherLine[] GetMaterialsByRareType(int rareType)
    {
        ConfigItemOtherLine[] all = ConfigManager.GetConfig<ConfigItemOther>().m_dataArr;
        List<ConfigItemOtherLine> temp = new List<ConfigItemOtherLine>();
        for (int i = 0; i < all.Length; i++)
        {
            ConfigItemOtherLine tempItemOther = all[i];
            // Only materials with a non-zero ConvertType are listed; rareType -1 accepts every
            // rarity.
            if (tempItemOther.Type == GameConst.ITEM_TYPE_MATERIAL &&tempItemOther.ConvertType != 0 )
            {
                if (rareType == -1 || rareType == tempItemOther.RareType)
                {
                    temp.Add(all[i]);
                }
            }
        }
        return temp.ToArray();
    }
   
    /// <summary>
    /// 根据转化类型获取材料列表
    /// </summary>
    /// <param name="convertType"></param>
    /// <returns></returns>
    public static ConfigItemOtherLine[] GetMaterialsByConvertType(int convertType)
    {
        ConfigItemOtherLine[] all = ConfigManager.GetConfig<ConfigItemOther>().m_dataArr;
        List<ConfigItemOtherLine> temp = new List<ConfigItemOtherLine>();
        for (int i = 0; i < all.Length; i++)
        {
            ConfigItemOtherLine tempItemOther = all[i];
            // convertType 0 always gives an empty array, because ConvertType must be non-zero.
            if (tempItemOther.Type == GameConst.ITEM_TYPE_MATERIAL && tempItemOther.ConvertType!=0 && tempItemOther.ConvertType == convertType)
            {
                temp.Add(all[i]);
            }
        }
        // Sorted by RareType, highest first; for example, 1, 3, 2 becomes 3, 2, 1.
        temp.Sort((ConfigItemOtherLine a, ConfigItemOtherLine b) => { return b.RareType - a.RareType; });
        return temp.ToArray();
    }

    /// <summary>
    /// 通过道具ID获取背包中的道具
    /// </summary>
    /// <param name="itemId">道具ID</param>
    /// <returns></returns>
    public static p_item GetDepotItem(int itemId)
    {
        // Returns the earliest entry when several copies with different uids share the item id.
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].item_id == itemId)
            {
                return m_items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取最后位置的道具
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static p_item GetDepotLastItem(int itemId)
    {
        // Scans backwards, so among copies it returns the entry added most recently to the array.
        for (int i = m_items.Length - 1; i >= 0; i--)
        {
            if (m_items[i].item_id == itemId)
            {
                return m_items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得告诉列表里面的永久道具
    /// </summary>
    public static p_item GetDepoUnlimitItem(int itemId)
    {
        // Returns the first copy whose GetRemainTimeType is 0. If no copy qualifies it returns the
        // last copy with that id, or null when there is none.
        List<p_item> gunsTemp = new List<p_item>();
        p_item retu = new p_item();
        retu = null;
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].item_id == itemId)
            {
                gunsTemp.Add(m_items[i]);
                retu = m_items[i];
                if (retu != null && TimeUtil.GetRemainTimeType(retu.time_limit) == 0)
                {
                    return retu;
                }
            }
        }
        return retu;
    }

    /// <summary>
    /// 通过道具UID获取背包中的道具
    /// </summary>
    /// <param name="uid">UID</param>
    /// <returns></returns>
    public static p_item GetDepotItemByUid(int uid)
    {
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].uid == uid)
            {
                return m_items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 通过道具ID判断是否存在该道具
    /// </summary>
    /// <param name="itemId">道具ID</param>
    /// <returns></returns>
    public static bool IsDepotHas(int itemId)
    {
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].item_id == itemId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 通过道具ID判断是否存在该道具或在有效时间内
    /// </summary>
    /// <param name="itemId">道具ID</param>
    /// <returns></returns>
    public static bool IsDepotHasAndInTime(int itemId)
    {
        for (int i = 0; i < m_items.Length; i++)
        {
            if (m_items[i].item_id == itemId)
            {
                // A copy counts when its time_limit is at or after the current timestamp, or when
                // it is zero or less (no limit). One valid copy is enough.
                if (m_items[i].time_limit >= TimeUtil.GetNowTimeStamp() || m_items[i].time_limit <= 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 判断是否存在背包中
    /// </summary>
    public static bool IsBagHas(int uid)
    {
        // Relies on group id 0 never being a real bag group, since GetBagGroupId uses 0 for not
        // found.
        return GetBagGroupId(uid) != 0;
    }

    /// <summary>
    /// 后去ID列表
    /// </summary>
    public static object[] GetGroupsID()
    {
        // Group ids are boxed into an object array in the same order as m_bags.
        object[] group = new object[m_bags.Length];

        for (int i = 0; i < group.Length; i++)
        {
            group[i] = m_bags[i].group_id;
        }
        return group;
    }

    /// <summary>
    /// 获取背包组ID
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static int GetBagGroupId(int uid)
    {
        // Checks the eight equip slots of each group and returns the first group holding the uid,
        // or 0 when no group holds it.
        for (int i = 0; i < m_bags.Length; i++)
        {
            p_group_equip_list equip = m_bags[i].equip_list;
            if (uid == equip.WEAPON1
                || uid == equip.HELMET
                || uid == equip.ARMOR
                || uid == equip.BOOTS
                || uid == equip.WEAPON2
                || uid == equip.DAGGER
                || uid == equip.GRENADE
                || uid == equip.FLASHBOMB)
            {
                return m_bags[i].group_id;
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取随机属性渲染信息
    /// </summary>
    public static PropRenderInfo[] GetPropRenderInfos(p_item data)
    {
        // Only accessories produce rows. A null item or a non-accessory config gives an empty
        // array.
        var item = data == null ? null : GetItem(data.item_id) as ConfigItemAccessoriesLine;
        ConfigAccessoryQualityLine[] AddProp = item == null ? null : item.GetAddProp();

        List<PropRenderInfo> root = new List<PropRenderInfo>();
        if (AddProp != null && AddProp.Length > 0)
        {
            ConfigPropDef cfgPropName = ConfigManager.GetConfig<ConfigPropDef>();
            for (int i = 0; data != null && AddProp != null && i < AddProp.Length; i++)
            {
                // A row is added only where the item carries a value at the same index. Negative
                // values are shown by magnitude, and base_value is 1000 when AddType is 1,
                // otherwise 0.
                if (data.accessory_values != null && i < data.accessory_values.Length && AddProp[i] != null)
                {
                    root.Add(new PropRenderInfo()
                    {
                        hidePgBar=true,
                        name = cfgPropName.GetDispPropName(item.DispProps[i]),
                        prop_type = item.DispProps[i],
                        value = Mathf.Abs(data.accessory_values[i]),
                        base_value = AddProp[i].AddType == 1 ? 1000 : 0,
                    });
                }
            }
        }

        return root.ToArray();
    }

    /// <summary>
    /// 获取属性渲染信息
    /// </summary>
    public static PropRenderInfo[] GetPropRenderInfos(ConfigItemWeaponLine itemWeapon, bool withStrengthen = false, bool withPart = false)
    {
        // Without strengthen data, or when withStrengthen is false, levelData stays a default
        // TDStrengthenLevel, so every valueAdd takes that object's default fields.
        TDStrengthenLevel levelData = null;

        if (withStrengthen)
        {
            var serverData = StrengthenModel.Instance.getSStrengthenDataByCode(itemWeapon.ID);
            if (serverData != null)
            {
                levelData = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(serverData.level, serverData.state, itemWeapon.StrengthenGroup);
            }
        }

        if (levelData == null)
        {
            levelData = new TDStrengthenLevel();
        }

        // Several rows share one strengthen bonus: the three damage rows use DispDamage, the two
        // speed rows DispShootSpeed, and the range and spread rows DispFireRange. Bulletproof,
        // blastproof, move speed and durability carry no bonus.
        PropRenderInfo[] ret =  new PropRenderInfo[]
        {
            new PropRenderInfo(){ name = "Урон", prop_type = "DispDamage", value = itemWeapon.DispDamage ,valueAdd= levelData.DispDamage },
            new PropRenderInfo(){ name = "Урон", prop_type = "DispAttackForce", value = itemWeapon.DispAttackForce ,valueAdd= levelData.DispDamage },
            new PropRenderInfo(){ name = "Урон", prop_type = "DispNearDamage", value = itemWeapon.DispNearDamage,valueAdd= levelData.DispDamage },
            new PropRenderInfo(){ name = "Скорос.", prop_type = "DispShootSpeed", value = itemWeapon.DispShootSpeed ,valueAdd= levelData.DispShootSpeed},
            new PropRenderInfo(){ name = "Скорострельность", prop_type = "DispAttackSpeed", value = itemWeapon.DispAttackSpeed ,valueAdd= levelData.DispShootSpeed},
            new PropRenderInfo(){ name = "Дальноб.", prop_type = "DispFireRange", value = itemWeapon.DispFireRange ,valueAdd= levelData.DispFireRange},
            new PropRenderInfo(){ name = "Разброс", prop_type = "DispAttackArea", value = itemWeapon.DispAttackArea,valueAdd= levelData.DispFireRange },//子弹拓散(和射击范围一样) DispAttackArea
            new PropRenderInfo(){ name = "Разброс", prop_type = "DispDamageArea", value = itemWeapon.DispDamageArea,valueAdd= levelData.DispFireRange },
            new PropRenderInfo(){ name = "Точнос.", prop_type = "DispAccuracy", value = itemWeapon.DispAccuracy ,valueAdd= levelData.DispAccuracy},
            new PropRenderInfo(){ name = "Стабиль.", prop_type = "DispRecoil", value = itemWeapon.DispRecoil ,valueAdd= levelData.DispRecoil},
            new PropRenderInfo(){ name = "Бронеб.", prop_type = "DispPierce", value = itemWeapon.DispPierce ,valueAdd= levelData.DispPierce},
            new PropRenderInfo(){ name = "Мобильн.", prop_type = "DispWeight", value = itemWeapon.DispWeight ,valueAdd= levelData.DispWeight},
            new PropRenderInfo(){ name = "Пуленепроб.", prop_type = "DispBulletproof", value = itemWeapon.DispBulletproof },
            new PropRenderInfo(){ name = "Антивзрыв", prop_type = "DispBlastproof", value = itemWeapon.DispBlastproof },
            new PropRenderInfo(){ name = "Скорость", prop_type = "DispMoveSpeed", value = itemWeapon.DispMoveSpeed },
            new PropRenderInfo(){ name = "Боезап.", prop_type = "DispClipCap", value = itemWeapon.DispClipCap,valueAdd = levelData.DispClipCap,hidePgBar=true },
            new PropRenderInfo(){name = "Стойкость", prop_type = "DispDurability", value = itemWeapon.DispDurability }
        };

        if (withPart)
        {
            // Part and suit bonuses are computed from the first depot copy of this weapon id.
            var pItem = ItemDataManager.GetDepotItem(itemWeapon.ID);
            var partAddMap = StrengthenModel.Instance.GenPartPropAddMap(pItem);
            var suitAddMap = StrengthenModel.Instance.GenSuitPropAddMap(pItem);
            // key 1 means a per-mille share of the base value, while any other key adds p.value as
            // a flat amount. For example, value 500 with (1, 50) gives 500 * 50 / 1000 = 25.
            Func<int, KeyValue<int, int>, float> getRealAdd = (v,p)=> {
                return p.key == 1 ? v * p.value / 1000f : p.value;
            };
            KeyValue<int,int> tmp = null;
            foreach(var item in ret)
            {
                if (partAddMap.TryGetValue(item.prop_type, out tmp))
                {
                    item.partAdd = getRealAdd(item.value, tmp);
                }
                if (suitAddMap.TryGetValue(item.prop_type, out tmp))
                {
                    item.suitAdd = getRealAdd(item.value, tmp);
                }
            }
        }
        return ret;
    }


    //---------装备商城----------

    /// <summary>
    /// 获取商店中的道具列表(根据道具种类)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static CDMallItem[] GetMallItemsByItemType(string type, string subtype)
    {
        List<CDMallItem> result = new List<CDMallItem>();
        ConfigMallLine[] configs = ConfigManager.GetConfig<ConfigMall>().GetMallLineByLang();
        for (int i = 0; i < configs.Length; i++)
        {
            // Only ShopType 0 lines that are currently on sale and resolve to an item config of
            // the requested type and subtype are kept.
            if (configs[i].ShopType == 0 && IsSale(configs[i]))
            {
                ConfigItemLine itemLine = GetItem(configs[i].ItemId);
                if (itemLine != null)
                {
                    if (itemLine.Type == type)
                    {
                        if (subtype == "ALL" || itemLine.SubType == subtype)
                        {
                            result.Add(new CDMallItem() { info = configs[i] });
                        }
                    }
                }
            }
        }
		// Sorted by NormalIndex, ascending.
		result.Sort((CDMallItem x, CDMallItem y) => { return x.info.NormalIndex - y.info.NormalIndex; });
		return result.ToArray();
	}

	/// <summary>
	/// 根据商店类型获取商城道具信息列表
	/// </summary>
	/// <returns></returns>
	public static ConfigMallLine[] GetMallItemsByShopType(int shop_type = -1)
	{
		List<ConfigMallLine> list = new List<ConfigMallLine>();

		ConfigMallLine[] configs = ConfigManager.GetConfig<ConfigMall>().GetMallLineByLang();
		for (int i = 0; i < configs.Length; i++)
		{
            if (IsSale(configs[i]))
            {
                // shop_type -1 accepts every shop; the result is sorted by NormalIndex, ascending.
                if (shop_type == -1 || configs[i].ShopType == shop_type)
                {
                    list.Add(configs[i]);
                }
            }
		}

		list.Sort((ConfigMallLine x, ConfigMallLine y) => { return x.NormalIndex - y.NormalIndex; });

		return list.ToArray();
	}



    /// <summary>
    /// 分期购买商城道具
    /// </summary>
    /// <returns></returns>
    public static ConfigMallLine[] GetInstallmentItem()
	{
		ConfigMall config = ConfigManager.GetConfig<ConfigMall>();

		ConfigPhasedPurchaseLine[] line = ConfigManager.GetConfig<ConfigPhasedPurchase>().m_dataArr;

		List<ConfigMallLine> mallList = new List<ConfigMallLine>();
		for (int i = 0; i < line.Length; i++)
		{
			ConfigMallLine mallitem = config.GetLine(line[i].ID);
			if (mallitem != null)
				mallList.Add(mallitem);
		}
		return null;
	}

	/// <summary>
	/// 检查是否在售卖时间内
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static bool IsSale(ConfigMallLine item)
	{
        // A line with both sale times zero is treated as not for sale rather than always for sale.
        if (item.SaleStartTime == 0 && item.SaleEndTime == 0)
            return false;
        return TimeUtil.NowInRange(item.SaleStartTime, item.SaleEndTime);
	}

	/// <summary>
	/// 检查是否在热销时间内
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static bool IsHot(ConfigMallLine item)
	{
        // Hot status also needs a positive TopIndex; both times being zero means never hot.
        if ((item.HotStartTime == 0 && item.HotEndTime == 0) || item.TopIndex <= 0)
            return false;
        return TimeUtil.NowInRange(item.HotStartTime, item.HotEndTime);
	}

	/// <summary>
	/// 判断是否有折扣
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static bool IsDiscount(ConfigMallLine item)
	{
        // A Discount of 1 or more means no discount, whatever the time window says.
        if ((item.DiscountStartTime == 0 && item.DiscountEndTime == 0) || item.Discount >= 1f)
            return false;
        return TimeUtil.NowInRange(item.DiscountStartTime, item.DiscountEndTime);
	}

    /// <summary>
    /// 是否受伤
    /// </summary>
    public static bool IsBroken(int itemId)
    {
        ConfigItemLine cfg = GetItem(itemId);
        if (cfg == null)
            return false;
        // Only WEAPON1 and WEAPON2 items can be broken, and only at durability exactly 0.
        if (cfg.SubType != "WEAPON1" && cfg.SubType != "WEAPON2")
            return false;
        // Checks only the first depot copy with this id; IsBrokenByUid checks a specific copy.
        p_item pitem = GetDepotItem(itemId);
        if (pitem == null)
            return false;
        if (pitem.durability == 0)
            return true;
        return false;
    }

    /// <summary>
    /// 通过uid是否受伤
    /// </summary>
    public static bool IsBrokenByUid(int uid)
    {
        ConfigItemLine cfg = GetItemByUid(uid);
        if (cfg == null)
            return false;
        if (cfg.SubType != "WEAPON1" && cfg.SubType != "WEAPON2")
            return false;
        p_item pitem = GetDepotItemByUid(uid);
        if (pitem == null)
            return false;
        if (pitem.durability == 0)
            return true;
        return false;
    }

    /// <summary>
    /// 获取需要的消费价格
    /// </summary>
    /// <param name="item"></param>
    /// <param name="price"></param>
    /// <returns></returns>
    public static int GetPrice(ConfigMallLine item, int price)
	{
        var discount = IsDiscount(item);
        if (!discount)
            return price;
        // The discounted price is floored; for example, price 999 with Discount 0.8 gives 799.2,
        // which becomes 799.
        return Mathf.FloorToInt(price * item.Discount);
	}

	/// <summary>
	/// 获取货币类型(资源显示用)
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static string GetMoneyName(EnumMoneyType type)
	{
		if (type == EnumMoneyType.DIAMOND)
        {
            return "Алмазы";
        }
        if (type == EnumMoneyType.COIN)
        {
            return "Монет";
        }
        if (type == EnumMoneyType.MEDAL)
        {
            return "Ордена";
        }
        // Any other money type gets an empty name.
        return "";
	}

	//============通信==============

	/// <summary>
	/// 新物品添加通知
	/// </summary>
	private static void Toc_item_new(toc_item_new data)
	{
		// Passing the reason on lets temp recording and the depot-popup exception in
		// UpdateItemData apply.
		UpdateItemData(data.item,data.reason);
	}

	/// <summary>
	/// 物品属性更新通知
	/// </summary>
	private static void Toc_item_update(toc_item_update data)
	{
		UpdateItemData(data.item,data.reason);
        // After the merge, this item_id is dropped from both renew lists, item 5016 also refreshes
        // the awaken state, and the strengthen bubbles are refreshed.
        UpdateRenewList(data.item);
        if (data.item.item_id == 5016) StrengthenModel.UpdateAwakeState();
        StrengthenModel.UpdateBubble();
    }

	/// <summary>
	/// 道具丢弃通知
	/// </summary>
	private static void Toc_item_del(toc_item_del data)
	{
		DeleteItemData(data.uid);
        // The depot panel is redrawn only when it is open.
        if (UIManager.IsOpen<PanelDepot>())
            UIManager.GetPanel<PanelDepot>().UpdateView(0);
	}

	/// <summary>
	/// 装备数据更新通知
	/// </summary>
	private static void Toc_player_item_equip_data(toc_player_item_equip_data data)
	{
		// Both arrays are replaced, and then every held item runs through the expiry check.
		UpdateItemData(data.item_bag, data.equip_groups);
	}

	/// <summary>
	/// 背包道具通知
	/// </summary>
	private static void Toc_player_equip_bag(toc_player_equip_bag data)
	{
		UpdateItemData(data.data);
	}

	/// <summary>
	/// 装备道具通知
	/// </summary>
	private static void Toc_player_equip_item(toc_player_equip_item data)
	{
		TipsManager.Instance.showTips("Надето", Vector4.zero, Vector2.zero, 3);
		UpdateItemData(data.val);
        //显示区
        ModelDisplay.ConfigDecoration = null;
		ModelDisplay.UpdateModel();
    }

	/// <summary>
	/// 卸载表情动作
	/// </summary>
	private static void Toc_player_unequip_decoration(toc_player_unequip_decoration data)
	{
		List<p_group_decoration> temp = new List<p_group_decoration>();
		// Rebuilds the group's decoration array without the entries for the given part; the group
		// number is used as a 1-based index into m_bags.
		for (int i = 0; i < m_bags[data.group - 1].decorations.Length; i++)
		{
			if (m_bags[data.group - 1].decorations[i].part != data.part)
			{
				temp.Add(m_bags[data.group - 1].decorations[i]);
			}
		}
		m_bags[data.group - 1].decorations = temp.ToArray();
	}

	/// <summary>
	/// 购买背包回复
	/// </summary>
	private static void Toc_player_buy_equip_bag(toc_player_buy_equip_bag data)
	{
		TipsManager.Instance.showTips("Успешно", Vector4.zero, Vector2.zero, 3);
		UpdateItemData(data.bag);
	}

	/// <summary>
	/// 购买黑市的装备
	/// </summary>
	/// <param name="data"></param>
	private static void Toc_player_buy_item(toc_player_buy_item data)
	{
		TipsManager.Instance.showTips("Успешная покупка", Vector4.zero, Vector2.zero, 3);
	}

    /// <summary>
	/// 零件转换
	/// </summary>
	public static System.Collections.Generic.KeyValuePair<ItemInfo, ItemInfo> itemConvertPair = new System.Collections.Generic.KeyValuePair<ItemInfo, ItemInfo>();

    /// <summary>
    /// 使用成功道具返回
    /// </summary>
    /// <param name="data"></param>
    private static void Toc_player_use_item(toc_player_use_item data)
    {
        ConfigItemLine cfgItem = GetItem(data.item_id);
        if (cfgItem != null)
        {
            // Buff cards only show a tip; other items are handled by UseType.
            if (cfgItem.Type == GameConst.ITEM_TYPE_ITEMS && cfgItem.SubType == GameConst.ITEMS_SUBTYPE_BUFFCARD)
            {
                TipsManager.Instance.showTips("2 раз выпадение началось", Vector4.zero, Vector2.zero, 3);
            }
            else
            {
                if (cfgItem.UseType == "animal_weapons" || cfgItem.UseType == "random")
                {
                    // Shows whatever item_added_temp_record holds when this message is handled, so
                    // only gains recorded before it appear in the box.
                    UIManager.PopPanel<PanelEquipBox>(new object[] { cfgItem.ID, item_added_temp_record.value.ToArray() }, true, null, LayerType.POP, 0.75f);
                }
                else if (cfgItem.UseType == "use_giftbag")
                {
                    var itemOther = cfgItem as ConfigItemOtherLine;
                    // Gift bags with two effect types and a virtual item list return here;
                    // Toc_player_use_giftbag shows their contents.
                    if(itemOther!=null && itemOther.EffectType.Length == 2 && itemOther.VirtualItemList.Length > 0 ){
                        return;
                    }
                    ConfigRewardLine reward = cfgItem is ConfigItemOtherLine ? ConfigManager.GetConfig<ConfigReward>().GetLine((cfgItem as ConfigItemOtherLine).UseParam) : null;
                    // Only a fixed reward (items listed, no probabilities) is shown from config,
                    // and only when the popup is not already showing.
                    if (reward != null && (reward.ItemList != null && reward.ItemList.Length > 0) && reward.Probability.Length == 0)
                    {
                        if (!PanelRewardItemTipsWithEffect.isShowing)
                            PanelRewardItemTipsWithEffect.DoShow(reward.ItemList, false);
                    }
                }
            }
        }
    }

    private static void Toc_player_blackmarket_notice(toc_player_blackmarket_notice data)
    {
    }

    /// <summary>
    /// 使用礼包返回
    /// </summary>
    /// <param name="giftbag"></param>
    private static void Toc_player_use_giftbag(toc_player_use_giftbag giftbag)
    {
        ConfigItemOtherLine itemOther= ConfigManager.GetConfig<ConfigItemOther>().GetLine(giftbag.giftbag_id);
        // Gift bags with two effect types and a virtual item list open PanelEquipBox with the item
        // list from the server.
        if (itemOther != null && itemOther.EffectType.Length == 2 && itemOther.VirtualItemList.Length > 0)
        {
            List<ItemInfo> itemlist = new List<ItemInfo>();
            for (int i = 0; i < giftbag.item_list.Length; i++)
            {
                ItemInfo item = new ItemInfo();
                item.ID = giftbag.item_list[i].item_id;
                item.cnt = giftbag.item_list[i].item_cnt;
                item.day = giftbag.item_list[i].days;
                itemlist.Add(item);
            }
            UIManager.PopPanel<PanelEquipBox>(new object[] { itemOther.ID, itemlist.ToArray() }, true, null, LayerType.POP, 0.75f);
        }
        else
        {
            ConfigRewardLine reward = ConfigManager.GetConfig<ConfigReward>().GetLine(itemOther.UseParam);
            // A reward without probabilities is fixed, so its config list is shown; otherwise the
            // server's rolled list is shown instead.
            if (reward.Probability == null || reward.Probability.Length == 0)
            {
                if (!PanelRewardItemTipsWithEffect.isShowing)
                    PanelRewardItemTipsWithEffect.DoShow(reward.ItemList, false);
            }
            else
            {
                List<ItemInfo> itemlist = new List<ItemInfo>();
                for (int i = 0; i < giftbag.item_list.Length; i++)
                {
                    ItemInfo item = new ItemInfo();
                    item.ID = giftbag.item_list[i].item_id;
                    item.cnt = giftbag.item_list[i].item_cnt;
                    item.day = giftbag.item_list[i].days;
                    itemlist.Add(item);
                }
                if (!PanelRewardItemTipsWithEffect.isShowing)
                    PanelRewardItemTipsWithEffect.DoShow(itemlist.ToArray(), false);
            }
        }
    }

    /// <summary>
    /// 转换返回
    /// </summary>
    /// <param name="data"></param>
    private static void Toc_player_item_transform(toc_player_item_transform data)
    {
        // The pair is stored as (to, from): Key is the resulting item and Value the source, which
        // is what GetFromItem returns.
        itemConvertPair = new System.Collections.Generic.KeyValuePair<ItemInfo, ItemInfo>(data.to, data.from);
        Logger.Log(string.Format("from:{0},to:{1}", GetItem(data.from.ID).DispName, GetItem(data.to.ID).DispName));
    }

    /// <summary>
    /// 分期购买返回
    /// </summary>
    /// <param name="data"></param>
    private static void Toc_player_phased_purchase_data(toc_player_phased_purchase_data data)
	{
		// Replaces the whole installment list with the server's snapshot.
		phasedItemList = new List<p_phased_purchase_item>(data.phased_purchase_list);
	}

	/// <summary>
	/// 新增物品信息通知
	/// </summary>
	private static void Toc_player_phased_item_new(toc_player_phased_item_new data)
	{
		phasedItemList.Add(data.item);
	}

	/// <summary>
	/// 分期物品信息更新通知
	/// </summary>
	private static void Toc_player_phased_item_update(toc_player_phased_item_update data)
	{
		// Replaces the entry with the same item_uid, or appends it when absent.
		for (int i = 0; i < phasedItemList.Count; i++)
		{
			if (phasedItemList[i].item_uid == data.item.item_uid)
			{
				phasedItemList[i] = data.item;
				return;
			}
		}
		phasedItemList.Add(data.item);
	}

	/// <summary>
	/// 分期物品信息删除通知
	/// </summary>
	private static void Toc_player_phased_item_del(toc_player_phased_item_del data)
	{
		for (int i = 0; i < phasedItemList.Count; i++)
		{
			if (phasedItemList[i].item_uid == data.item_uid)
			{
				phasedItemList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// 通过mallid查询平台商品信息
	/// </summary>
	/// <param name="mallid"></param>
	/// <returns></returns>
	public static p_phased_purchase_item GetPhasedInfoByMallId(int mallid)
	{
		// Returns the first entry with this mall id, or null.
		for (int i = 0; i < phasedItemList.Count; i++)
		{
			if (phasedItemList[i].mall_id == mallid)
			{
				return phasedItemList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 通过道具ID和分期数查询平台商品信息
	/// </summary>
	/// <param name="itemid"></param>
	/// <param name="phasedTime"></param>
	/// <returns></returns>
	public static p_phased_purchase_item GetPhasedInfoByItemId(int itemid, int phasedTime)
	{
		for (int i = 0; i < phasedItemList.Count; i++)
		{
			// Both the item id and the total number of installments must match; the first such
			// entry is returned.
			if (phasedItemList[i].item_id == itemid && phasedItemList[i].total_phased_number == phasedTime)
			{
				return phasedItemList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 通过uid查询商品信息
	/// </summary>
	/// <param name="uid"></param>
	/// <returns></returns>
	public static p_phased_purchase_item GetPhasedInfoByUid(int uid)
	{
		for (int i = 0; i < phasedItemList.Count; i++)
		{
			if (phasedItemList[i].item_uid == uid)
			{
				return phasedItemList[i];
			}
		}
		return null;
	}

	/// <summary>分期购买本地数据</summary>
	public static List<p_phased_purchase_item> phasedItemList = new List<p_phased_purchase_item>();

	/// <summary>
	/// 获取道具被那个道具转换而来
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static ItemInfo GetFromItem(int id)
	{
		return itemConvertPair.Value;
	}

	/// <summary>
	/// Fetched once when the class is first initialised; CheckReNewList reads mall lines through
	/// this cached reference.
	/// </summary>
	public static ConfigMall cfm = ConfigManager.GetConfig<ConfigMall>();

	/// <summary>
	/// 当前使用的背包
	/// </summary>
	public static int bagselect = 0;

	/// <summary>
	/// 浮点数转换成天小时分钟
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public static ItemTime FloatToDayHourMinute(float time)
	{
		// Reads the integer part as days, the next two decimal digits as hours and the two after
		// as minutes, and returns only the first non-zero unit, rounded up. For example, 2.3 gives
		// 3 days, 0.5 gives 50 hours, and 0.0005 gives 5 minutes.
		ItemTime timecount = new ItemTime();
		if (time >= 1)
		{
			timecount.day = Mathf.CeilToInt(time);
			return timecount;
		}
		time *= 100;
		if (time >= 1)
		{
			timecount.hour = Mathf.CeilToInt(time);
			return timecount;
		}
		time *= 100;
		if (time >= 1)
		{
			timecount.min = Mathf.CeilToInt(time);
			return timecount;
		}
		// An input of zero or less returns an ItemTime with no fields set.
		return timecount;
	}

    /// <summary>
    /// 是否可以强化
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public static bool CanWeaponUpgrade(int weaponId)
    {
        ConfigItemWeaponLine cfg = ItemDataManager.GetItemWeapon(weaponId);

        var sSruct = StrengthenModel.Instance.getSStrengthenDataByCode(weaponId);

        ConfigWeaponStrengthenLevel cfg1 = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>();
        var nextCfg = cfg1.getStrengthenLevelInfo(sSruct.level + 1, sSruct.state, cfg.StrengthenGroup);
        var curCfg = cfg1.getStrengthenLevelInfo(sSruct.level + 0, sSruct.state, cfg.StrengthenGroup);

        // Upgrading here means crossing into a new state: the row for the next level must belong
        // to a higher State than the current row. For example, level 9 in state 1 with a next row
        // in state 2 qualifies.
        var isCanUpgrade = (curCfg != null && nextCfg != null && nextCfg.State > curCfg.State);

        if (isCanUpgrade)
        {
            var stateCfg = ConfigManager.GetConfig<ConfigWeaponStrengthenState>().getUpgradeInfo(sSruct.weapon_id, nextCfg.State);
            isCanUpgrade = (stateCfg != null);
            if (isCanUpgrade)
            {
                // Every consume entry must be covered by the first depot copy of that material;
                // one shortfall makes the result false.
                foreach (var item in stateCfg.Consume)
                {
                    var temp = ItemDataManager.GetDepotItem(item.ID);
                    if (temp == null || temp.item_cnt < item.cnt)
                    {
                        isCanUpgrade = false;
                        break;
                    }
                }
            }
        }
        
        return isCanUpgrade;
    }

    /// <summary>
    /// 是否可以觉醒
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public static bool CanWeaponAwaken(int weaponId)
    {
        ConfigItemWeaponLine cfg = ItemDataManager.GetItemWeapon(weaponId);


        var sSruct = StrengthenModel.Instance.getSStrengthenDataByCode(weaponId);
        // Without server data the weapon is treated as level 1, state 0.
        var mylevel = sSruct != null ? sSruct.level : 1;
        var mystate = sSruct != null ? sSruct.state : 0;

        var allLevelInfos = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>()
                .getStateLevelInfo(mystate, cfg.StrengthenGroup);//当前阶段强化等级
        var maxStrengthLevel = allLevelInfos.Length > 0 ? allLevelInfos[allLevelInfos.Length - 1].Level : 0;

        // Awakening needs the player at the top level of the current state's config, and that top
        // level must be 9.
        if (mylevel == maxStrengthLevel && maxStrengthLevel == 9)
        {//是否满级
            var dataClg = ConfigManager.GetConfig<ConfigWeaponAwaken>().GetWakeupLevelData(cfg.ID, 1);
            if (dataClg != null)
            {
                if (dataClg.Open == 1)//是否开启觉醒
                {
                    var infoClg = ConfigManager.GetConfig<ConfigWeaponAwakenGroup>().GetLine(weaponId);
                    int costNum = infoClg.ItemNum;

                    // The awaken material id comes from the misc key "weapon_awaken_item", and its
                    // cost per weapon from the awaken group config.
                    int usableMaterialId = ConfigManager.GetConfig<ConfigMisc>().GetLine("weapon_awaken_item").ValueInt;
                    var strRule = ItemDataManager.GetItem(usableMaterialId);
                    var depotitem = ItemDataManager.GetDepotItem(strRule.ID);

                    // Allowed only while the awaken level is not 10, enough material is held, and
                    // the weapon itself is held and within its time limit.
                    if (sSruct.awaken_data == null || sSruct.awaken_data.level != 10)//是否全部满级
                    {
                        if(depotitem!=null && depotitem.item_cnt >= costNum)
                            return ItemDataManager.IsDepotHasAndInTime(weaponId);//拥有
                    }
                }
            }
        }

        return false;
    }
}
