/*
 * Keeps the client-side weapon strengthening state and turns it into display data, red-dot bubbles
 * and outgoing requests. Static Toc_ handlers fill the singleton's strengthen_data, AccessoryDic,
 * training_data and _upgrade_list from server messages. After each update they re-evaluate
 * canUpgradeNow or CanWeaponAwaken and toggle the matching bubble. The instance methods read these
 * caches to build accessory slot arrays and property bonus maps for the panels. The Tos_ methods
 * only send requests; results always come back through the handlers.
 */
using System.Collections.Generic;
using UnityEngine;

class StrengthenModel : Singleton<StrengthenModel>
{
	public toc_player_weapon_train_info training_data;

	/// <summary>
	/// Ordered (day, material count) pairs read from config; both conversion methods scan it
	/// linearly and take the first match.
	/// </summary>
	private List<KeyValue<int, int>> _day_2_material_map;

	public StrengthenModel()
	{
		_upgrade_list = new List<int>();
		_day_2_material_map = new List<KeyValue<int, int>>();

		// The config value is a ';'-separated list of "day#count" pairs. For example "1#2;3#5"
		// gives (1,2) and (3,5). An item without '#' or with a non-integer part throws while the
		// singleton is being built.
		ConfigMiscLine m = ConfigManager.GetConfig<ConfigMisc>().GetLine("weapon_days2material_cnt");
		if (m != null && !string.IsNullOrEmpty(m.ValueStr))
		{
			string[] items = m.ValueStr.Split(new char[] { ';' });
			for (int i = 0; items != null && i < items.Length; ++i)
			{
				string[] vals = items[i].Split(new char[] { '#' });
				_day_2_material_map.Add(
					new KeyValue<int, int>()
					{
						key = int.Parse(vals[0]),
						value = int.Parse(vals[1]),
					});
			}
		}
	}

	public List<p_weapon_strength_info_toc> strengthen_data = new List<p_weapon_strength_info_toc>();

	public Dictionary<int, accessory[]> AccessoryDic = new Dictionary<int, accessory[]>();

	/// <summary>
	/// Weapon ids whose current level is the last level of their state, as decided by
	/// isAccordUpgrade. It is rebuilt on a full data push, grown on single updates and shrunk after
	/// a state upgrade.
	/// </summary>
	public List<int> _upgrade_list;

	public List<int> upgrade_list
	{
		get { return _upgrade_list; }
	}

	public bool IsFullStrengthen(int code)
	{
		return IsFullStrengthen(getSStrengthenDataByCode(code));
	}
	/// <summary>
	/// Full means state 3 or higher and level 9 or higher. Since getSStrengthenDataByCode never
	/// returns null, the int overload treats an unknown weapon as state 0, level 1, which is not
	/// full.
	/// </summary>
	public bool IsFullStrengthen(p_weapon_strength_info_toc data)
	{
		return data != null &&
			data.state >= 3 &&
			data.level >= 9;
	}

	/// <summary>
	/// Negative days are clamped to 0. The float is compared exactly with the integer keys, so 2.5
	/// matches nothing and returns 0, as does any day not in the map.
	/// </summary>
	public int ConvertDayToMaterialNum(float day)
	{
		day = Mathf.Max(0f, day);
		int materialNum = 0;
		if (_day_2_material_map != null && _day_2_material_map.Count > 0)
		{
			foreach (KeyValue<int, int> kv in _day_2_material_map)
			{
				if (kv.key == day)
				{
					materialNum = kv.value;
					break;
				}
			}

		}

		return materialNum;
	}

	/// <summary>
	/// Reverse lookup returning the first day whose count equals num, or 0 when no pair matches.
	/// </summary>
	public int ConvertMaterialNumToDay(int num)
	{
		int day = 0;
		if (_day_2_material_map != null && _day_2_material_map.Count > 0)
		{
			foreach (KeyValue<int, int> kv in _day_2_material_map)
			{
				if (kv.value == num)
				{
					day = kv.key;
					break;
				}
			}

		}

		return day;
	}

	/// <summary>
	/// True if any weapon in _upgrade_list meets all of these: the next-state config exists, every
	/// consumed item is in the depot in sufficient count, the weapon is owned and in time, and its
	/// level equals the last level of its current state. That last level must also be below 9. It
	/// stops at the first weapon that qualifies.
	/// </summary>
	public bool canUpgradeNow()
	{
		bool bRet = false;
		foreach (int code in _upgrade_list)
		{
			p_weapon_strength_info_toc data = getSStrengthenDataByCode(code);
			ConfigWeaponStrengthenStateLine line = (data != null ? ConfigManager.GetConfig<ConfigWeaponStrengthenState>().getUpgradeInfo(data.weapon_id, data.state + 1) : null);
			if (line != null)
			{
				bool bCheck = true;
				foreach (ItemInfo info in line.Consume)
				{
					p_item item = ItemDataManager.GetDepotItem(info.ID);
					if (item == null || item.item_cnt < info.cnt)
					{
						bCheck = false;
						break;
					}
				}

				int level = (data != null ? data.level : 1);
				ConfigItemWeaponLine weapon = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(code);
				int state = (data != null ? data.state : 0);
				// The level rows for the current state in the weapon's strengthen group; the last
				// row's Level is taken as the cap for this state.
				TDStrengthenLevel[] levelLines = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(state, weapon.StrengthenGroup);
				int maxLevel = (levelLines.Length > 0 ? levelLines[levelLines.Length - 1].Level : 0);
				if (bCheck && ItemDataManager.IsDepotHasAndInTime(code) && level == maxLevel && maxLevel < 9)
				{
					bRet = bCheck;
					break;
				}
			}
		}

		return bRet;
	}

	#region 强化界面
	public bool isAccordUpgrade(int itemId)
	{
		return isAccordUpgrade(getSStrengthenDataByCode(itemId));
	}
	public bool isAccordUpgrade(p_weapon_strength_info_toc value)
	{
		bool bRet = false;
		if (value != null)
		{
			// Looks up the row for the next level within the current state. If that row's State is
			// higher, the weapon has reached the end of its current state and is ready for a state
			// upgrade.
			TDStrengthenLevel item = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(value.level + 1, value.state, ItemDataManager.GetItemWeapon(value.weapon_id).StrengthenGroup);
			if (item != null && item.State > value.state)
			{
				bRet = true;
			}
		}
		return bRet;
	}
	/// <summary>
	/// Never returns null. An unknown code with weapon config gets a default entry (state 0, level
	/// 1, no exp), which is appended to strengthen_data so later lookups share it. Any other code
	/// gets a fresh default that is not stored.
	/// </summary>
	public p_weapon_strength_info_toc getSStrengthenDataByCode(int code)
	{
		p_weapon_strength_info_toc value = null;
		if (strengthen_data != null)
		{
			for (int i = 0; i < strengthen_data.Count; i++)
			{
				if (strengthen_data[i].weapon_id == code)
				{
					value = strengthen_data[i];
					break;
				}
			}

			if (value == null)
			{
				ConfigItemWeaponLine line = code > 0 ? ItemDataManager.GetItemWeapon(code) : null;
				if (line != null)
				{
					value = new p_weapon_strength_info_toc()
					{
						weapon_id = code,
						state = 0,
						level = 1,
						cur_exp = 0
					};
					strengthen_data.Add(value);
				}
			}
		}

		return value != null ? value : new p_weapon_strength_info_toc()
		{
			weapon_id = code,
			state = 0,
			level = 1,
			cur_exp = 0,
		};
	}
	#endregion

	#region 配件界面

	public CDItemData[] GenWeaponPartCDData(p_item data, int state = 0)
	{
		if (data != null)
		{
			return GenWeaponPartCDData(data.item_id, GetAccessoryListByWeaponId(data.item_id), state);
		}
		return null;
	}
	/// <summary>
	/// Builds exactly four slots indexed by 1-based accessory pos. Accessories with pos outside
	/// 1..4 are ignored, and a repeated pos overwrites the earlier one. extend carries (weapon item
	/// id, pos) for the slot.
	/// </summary>
	public CDItemData[] GenWeaponPartCDData(int itemId, accessory[] accessories, int state = 0)
	{
		if (itemId > 0)
		{
			CDItemData[] items = new CDItemData[4];
			for (int i = 0; accessories != null && i < accessories.Length; i++)
			{
				int pos = accessories[i].pos - 1;
				if (pos >= 0 && pos < items.Length)
				{
					CDItemData wdata = (items[pos] = new CDItemData(0));
					wdata.UpdateData((int)accessories[i].item_id, 0, 0);
					wdata.sdata.accessory_values = accessories[i].accessory_values;
					wdata.extend = new KeyValue<int, int>(itemId, accessories[i].pos);
				}
			}

			// Empty slots become item 0 if pos <= state + 1, otherwise -1. For example, state 1
			// leaves slots 1 and 2 at 0 and slots 3 and 4 at -1.
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
				{
					int pos = i + 1;
					items[i] = new CDItemData(0);
					items[i].UpdateData((pos <= state + 1 ? 0 : -1), 0, 0);
					items[i].extend = new KeyValue<int, int>(itemId, pos);
				}
			}

			return items;
		}

		return null;
	}

	/// <summary>
	/// Sums accessory bonuses per display property name. Each entry pairs the add type of the first
	/// accessory seen for that name with the total of absolute values. For instance, values -3 and
	/// 5 on the same property give 8. Indexes beyond an accessory's accessory_values are skipped.
	/// </summary>
	public Dictionary<string, KeyValue<int, int>> GenPartPropAddMap(p_item data)
	{
		Dictionary<string, KeyValue<int, int>> addPropMap = new Dictionary<string, KeyValue<int, int>>();
		accessory[] accessories = (data != null ? GetAccessoryListByWeaponId(data.item_id) : null);
		if (accessories != null && accessories.Length > 0)
		{
			foreach (accessory ac in accessories)
			{
				ConfigItemAccessoriesLine itemLine = ItemDataManager.GetItem((int)ac.item_id) as ConfigItemAccessoriesLine;
				ConfigAccessoryQualityLine[] itemAddProps = (itemLine != null ? itemLine.GetAddProp() : null);
				for (int i = 0; itemAddProps != null && i < itemAddProps.Length; i++)
				{
					if (ac.accessory_values != null && i < ac.accessory_values.Length)
					{
						KeyValue<int, int> attrAddNum = null;
						if (!addPropMap.TryGetValue(itemLine.DispProps[i], out attrAddNum))
						{
							attrAddNum = new KeyValue<int, int>(itemAddProps[i].AddType, 0);
							addPropMap.Add(itemLine.DispProps[i], attrAddNum);
						}

						attrAddNum.value += Mathf.Abs(ac.accessory_values[i]);
						addPropMap[itemLine.DispProps[i]] = attrAddNum;
					}
				}
			}
		}
		return addPropMap;
	}
	public accessory[] GetAccessoryListByWeaponId(int weaponId)
	{
		if (AccessoryDic.ContainsKey(weaponId))
		{
			return AccessoryDic[weaponId];
		}

		return null;
	}

	/// <summary>
	/// Counts equipped parts per suit id, then asks the suit config for the bonus row that matches
	/// (suit, count).
	/// </summary>
	public Dictionary<string, KeyValue<int, int>> GenSuitPropAddMap(p_item data)
	{
		Dictionary<string, KeyValue<int, int>> addPropMap = new Dictionary<string, KeyValue<int, int>>();
		accessory[] accessories = (data != null ? GetAccessoryListByWeaponId(data.item_id) : null);
		if (accessories != null && accessories.Length > 0)
		{
			Dictionary<int, int> suitPartNumMap = new Dictionary<int, int>();
			foreach (accessory ac in accessories)
			{
				ConfigItemAccessoriesLine itemLine = ItemDataManager.GetItem((int)ac.item_id) as ConfigItemAccessoriesLine;
				if (itemLine != null && itemLine.Suit > 0)
				{
					int partNum = 0;
					// TryGetValue leaves partNum at 0 when the suit is new, so the first part
					// counts as 1 and later parts add one to the stored count.
					if (!suitPartNumMap.TryGetValue(itemLine.Suit, out partNum))
					{
						suitPartNumMap.Add(itemLine.Suit, 0);
					}
					partNum++;
					suitPartNumMap[itemLine.Suit] = partNum;
				}
			}

			if (suitPartNumMap.Count > 0)
			{
				ConfigAccessorySuit config = ConfigManager.GetConfig<ConfigAccessorySuit>();
				foreach (KeyValuePair<int, int> kv in suitPartNumMap)
				{
					ConfigAccessorySuitLine suit = config.GetSuitAddPropData(kv.Key, kv.Value);
					for (int i = 0; suit != null && suit.AddProps != null && i < suit.AddProps.Length; i++)
					{
						// Each bonus entry is '#'-separated. Field 1 is the add type, field 2 the
						// amount (added as an absolute value) and field 3 the map key. Field 0 is
						// not read.
						string[] ss = suit.AddProps[i].Split(new char[] { '#' });
						KeyValue<int, int> attrAddNum = null;
						if (!addPropMap.TryGetValue(ss[3], out attrAddNum))
						{
							attrAddNum = new KeyValue<int, int>(int.Parse(ss[1]), 0);
							addPropMap.Add(ss[3], attrAddNum);
						}

						attrAddNum.value += Mathf.Abs(int.Parse(ss[2]));
						addPropMap[ss[3]] = attrAddNum;
					}
				}
			}
		}

		return addPropMap;
	}

	/// <summary>
	/// Requires training_data to be set, which Toc_player_weapon_train_info does before calling
	/// this. It finds the smallest remaining time over slots that hold a weapon.
	/// </summary>
	private void WakeupTrainTimer()
	{
		int second = int.MaxValue;
		if (Singleton<StrengthenModel>.Instance.training_data.train_list != null && Singleton<StrengthenModel>.Instance.training_data.train_list.Length > 0)
		{
			foreach (toc_player_weapon_train_info.train_info info in Singleton<StrengthenModel>.Instance.training_data.train_list)
			{
				if (info.weapon > 0)
				{
					int cd = (int)TimeUtil.GetRemainTime((uint)(info.start_time + info.need_time)).TotalSeconds;
					if (cd < second)
					{
						second = cd;
					}
				}
			}
		}

		// Zero or negative remaining time means at least one training has finished. The bubble is
		// written only when this result differs from its current state, and it stays off below the
		// panel's open level.
		bool bVal = (second <= 0);
		if (bVal != BubbleManager.HasBubble("StrengthenTrain"))
		{
			BubbleManager.SetBubble("StrengthenTrain", bVal && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}

		// The old timeout is removed first so repeated calls never stack timers. A new timeout is
		// scheduled only when some training is still running, and it fires 1.5 seconds after the
		// nearest one ends.
		TimerManager.RemoveTimeOut(WakeupTrainTimer);

		if (second != int.MaxValue && second > 0)
		{
			TimerManager.SetTimeOut(second + 1.5f, WakeupTrainTimer);
		}
	}

	public void TosWakeupWeapon(long uid)
	{
		NetLayer.Send(new tos_player_weapon_awaken() { weapon_uid = uid });
	}

	/// <summary>
	/// A null uid array is sent as an empty array.
	/// </summary>
	public void TosSellWeaponPart(int[] uids)
	{
		NetLayer.Send(new tos_player_buyback_weapon_accessory() { accessorys = (uids != null ? uids : new int[0]) });
	}

	public void TosUnEquipWeaponPart(int weapon_id, int pos)
	{
		NetLayer.Send(new tos_player_unequip_weapon_accessory() { weapon_id = weapon_id, pos = pos });
	}

	public void TosEquipWeaponPart(int weapon_id, int part_uid, int pos)
	{
		NetLayer.Send(new tos_player_equip_weapon_accessory() { weapon_id = weapon_id, accessory_uid = part_uid, pos = pos });
	}

	public void TosTestPartMeterial(int[] uids)
	{
		NetLayer.Send(new tos_player_test_accessory_meterial() { meterial_list = (uids != null ? uids : new int[0]) });
	}
	#endregion

	#region 升级界面
	public void TosUpgradeWeapon(int uid)
	{
		NetLayer.Send(new tos_player_upgrade_weapon_strengthen_state() { weapon_uid = uid });
	}
	#endregion

	public void Tos_player_weapon_strengthen_data()
	{
		NetLayer.Send(new tos_player_weapon_strengthen_data());
	}
	
	public void Tos_player_weapon_train_info()
	{
		NetLayer.Send(new tos_player_weapon_train_info());
	}

	public void Tos_player_weapon_accessory_data()
	{
		NetLayer.Send(new tos_player_weapon_accessory_data());
	}

	public void Tos_player_start_weapon_train(int pos, int uid, int time_code, int value_code)
	{
		NetLayer.Send(new tos_player_start_weapon_train() { index = pos, weapon_uid = uid, time_opt = time_code, ratio_opt = value_code });
	}

	public void Tos_player_stop_weapon_train(int pos, int speedup = 0)
	{
		NetLayer.Send(new tos_player_stop_weapon_train() { index = pos, quicken = speedup });
	}

	#region NetResponse
	/// <summary>
	/// A true ret_code resets the awaken attempt counter; any other result increments it. Level and
	/// props are taken from the reply either way.
	/// </summary>
	static void Toc_player_weapon_awaken(toc_player_weapon_awaken rmo)
	{
		p_weapon_strength_info_toc data = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(rmo.weapon_id);
		if (data != null)
		{
			if (data.awaken_data == null)
			{
				data.awaken_data = new p_awaken_data();
			}

			data.awaken_data.level = rmo.level;
			data.awaken_data.props = rmo.weapon_prop;
			if (rmo.ret_code)
			{
				data.awaken_data.times = 0;
			}
			else
			{
				data.awaken_data.times++;
			}
		}
		UpdateAwakeState();
	}

	/// <summary>
	/// Replaces the whole accessory cache. A weapon listed twice in one message makes
	/// Dictionary.Add throw.
	/// </summary>
	static void Toc_player_weapon_accessory_data(toc_player_weapon_accessory_data data)
	{
		Dictionary<int, accessory[]> map = Singleton<StrengthenModel>.Instance.AccessoryDic;
		map.Clear();
		foreach (p_weapon_accessory_info info in data.list)
		{
			map.Add(info.weapon, info.accessories);
		}
	}

	/// <summary>
	/// Single-weapon update that overwrites or adds that weapon's accessory array.
	/// </summary>
	static void Toc_player_weapon_accessories(toc_player_weapon_accessories data)
	{
		Dictionary<int, accessory[]> map = Singleton<StrengthenModel>.Instance.AccessoryDic;
		map[data.weapon] = data.accessories;
	}

	/// <summary>
	/// The list is copied and _upgrade_list is rebuilt before canUpgradeNow runs, because that
	/// check walks _upgrade_list. The upgrade and awaken bubbles are then updated separately.
	/// </summary>
	static void Toc_player_weapon_strengthen_data(toc_player_weapon_strengthen_data data)
	{
		Singleton<StrengthenModel>.Instance.strengthen_data = new List<p_weapon_strength_info_toc>(data.strengthen_list);

		Singleton<StrengthenModel>.Instance._upgrade_list.Clear();
		foreach (p_weapon_strength_info_toc info in Singleton<StrengthenModel>.Instance.strengthen_data)
		{
			if (Singleton<StrengthenModel>.Instance.isAccordUpgrade(info))
			{
				Singleton<StrengthenModel>.Instance._upgrade_list.Add(info.weapon_id);
			}
		}

		bool bVal = Singleton<StrengthenModel>.Instance.canUpgradeNow();
		if (bVal != BubbleManager.HasBubble("StrengthenUpgrade"))
		{
			BubbleManager.SetBubble("StrengthenUpgrade", bVal && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}

		bool bAwake = false;
		foreach (p_weapon_strength_info_toc info in Singleton<StrengthenModel>.Instance.strengthen_data)
		{
			if (ItemDataManager.CanWeaponAwaken(info.weapon_id))
			{
				bAwake = true;
				break;
			}
		}

		if (bAwake != BubbleManager.HasBubble("StrengthenAwaken"))
		{
			BubbleManager.SetBubble("StrengthenAwaken", bAwake && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}
	}

	static public void UpdateAwakeState()
	{
		bool bAwake = false;
		foreach (p_weapon_strength_info_toc info in Singleton<StrengthenModel>.Instance.strengthen_data)
		{
			if (ItemDataManager.CanWeaponAwaken(info.weapon_id))
			{
				bAwake = true;
				Logger.Error(info.weapon_id.ToString());
				break;
			}
		}
		if (bAwake != BubbleManager.HasBubble("StrengthenAwaken"))
		{
			BubbleManager.SetBubble("StrengthenAwaken", bAwake && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}
	}

	/// <summary>
	/// Re-checks the upgrade bubble from the current caches; it is public so callers can refresh it
	/// after depot changes.
	/// </summary>
	static public void UpdateBubble()
	{
		bool bVal = Singleton<StrengthenModel>.Instance.canUpgradeNow();
		if (bVal != BubbleManager.HasBubble("StrengthenUpgrade"))
		{
			BubbleManager.SetBubble("StrengthenUpgrade", bVal && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}
	}
	static void Toc_player_weapon_strengthen_info(toc_player_weapon_strengthen_info data)
	{
		p_weapon_strength_info_toc item = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(data.info.weapon_id);
		// The previous level is read from the cached entry, so a weapon first seen here compares
		// against the default level 1.
		int lastLevel = 1;
		if (item == null)
		{
			item = data.info;
			Singleton<StrengthenModel>.Instance.strengthen_data.Add(item);
		}
		else
		{
			lastLevel = item.level;
		}

		item.level = data.info.level;
		item.state = data.info.state;
		item.cur_exp = data.info.cur_exp;
		// IndexOf keeps _upgrade_list free of duplicates when the same weapon is updated
		// repeatedly.
		if (Singleton<StrengthenModel>.Instance.isAccordUpgrade(item) && Singleton<StrengthenModel>.Instance.upgrade_list.IndexOf(item.weapon_id) == -1)
		{
			Singleton<StrengthenModel>.Instance.upgrade_list.Add(item.weapon_id);
		}

		bool bVal = Singleton<StrengthenModel>.Instance.canUpgradeNow();
		if (bVal != BubbleManager.HasBubble("StrengthenUpgrade"))
		{
			BubbleManager.SetBubble("StrengthenUpgrade", bVal && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}

		// The level-up popup appears only when the level rose. During battle it is queued on the
		// settle panel; otherwise it opens after a 2 second delay.
		if(lastLevel < item.level)
		{
			object[] args = new object[] { item, lastLevel };
			if (UIManager.IsBattle())
			{
				PanelSettle.PushWeaponLevelup(args);
			}
			else
			{
				TimerManager.SetTimeOut(2, () => { UIManager.PopPanel<PanelWeaponLevelup>(args, false, null, LayerType.POP); });
			}
		}
	}

	static void Toc_player_weapon_train_info(toc_player_weapon_train_info data)
	{
		Singleton<StrengthenModel>.Instance.training_data = data;
		Singleton<StrengthenModel>.Instance.WakeupTrainTimer();
	}
	/// <summary>
	/// A state upgrade restarts the weapon at level 1 with no experience in the new state. It is
	/// dropped from _upgrade_list until a later update marks it ready again.
	/// </summary>
	static void Toc_player_upgrade_weapon_strengthen_state(toc_player_upgrade_weapon_strengthen_state data)
	{
		p_weapon_strength_info_toc item = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(data.weapon_id);
		if (item == null)
		{
			UIManager.ShowTipPanel("Нет данные снаряжения - нет действия");
			return;
		}

		item.level = 1;
		item.cur_exp = 0;
		item.state = data.state;

		if (Singleton<StrengthenModel>.Instance.upgrade_list.IndexOf(item.weapon_id) != -1)
		{
			Singleton<StrengthenModel>.Instance.upgrade_list.Remove(item.weapon_id);
		}

		bool bVal = Singleton<StrengthenModel>.Instance.canUpgradeNow();
		if (bVal != BubbleManager.HasBubble("StrengthenUpgrade"))
		{
			BubbleManager.SetBubble("StrengthenUpgrade", bVal && !(PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv), true);
		}
	}

	#endregion
}
