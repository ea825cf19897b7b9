/*
 * Shows the upgrade panel for one weapon passed as the first show parameter. It lays out the
 * current stars and stats beside those of the next state, the materials that state consumes, and
 * an upgrade button. Init caches the child widgets, InitEvent wires the close, upgrade and
 * material clicks, and OnShow fills everything through updateViewByData. updateViewByData stores
 * the next-state config in _upgrade_info, which the material click later reads to open the item
 * guide for the clicked slot. The upgrade click re-reads the weapon's strengthen data from
 * StrengthenModel and sends a request only when the next level moves into a higher state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

class PanelWeaponUpgrade : BasePanel
{
	/// <summary>
	/// Next-state config of the shown weapon, or null when it has no strengthen data or no next
	/// state; it is set on each show and read by the material slot click.
	/// </summary>
	private ConfigWeaponStrengthenStateLine _upgrade_info;

	private Image _item_img;
	private Text _name_txt;
	private Text _level_txt;

	/// <summary>
	/// Four material slots named material_0 to material_3; the click handler recovers the slot
	/// index from that name suffix.
	/// </summary>
	private Transform[] _material_list;
	private Image[] _before_stars;//Сравнение звезды
	private Image[] _after_stars;
	/// <summary>
	/// Ten stat rows, each with a Text0 child for the current value and a Text1 child for the value
	/// after the upgrade.
	/// </summary>
	private Transform[] _prop_txt_ary;//Информация об улучшениях

	public PanelWeaponUpgrade()
	{
		SetPanelPrefabPath("UI/Strengthen/PanelWeaponUpgrade");
		AddPreLoadRes("UI/Strengthen/PanelWeaponUpgrade",EResType.UI);
		AddPreLoadRes("Atlas/Icon",EResType.Atlas);

	}
	

    public override void Init()
    {
        _item_img = m_tran.Find("item_img").GetComponent<Image>();
        _name_txt = m_tran.Find("name_txt").GetComponent<Text>();
        _level_txt = m_tran.Find("level_txt").GetComponent<Text>();
        _prop_txt_ary = new Transform[10];
        for (int i = 0;i<_prop_txt_ary.Length;++i)
        {
            _prop_txt_ary[i] = m_tran.Find("prop_txt_"+i);
        }
        _material_list = new Transform[4];
        _before_stars = new Image[3];
        _after_stars = new Image[_before_stars.Length];
        // All four slot indices fetch a material slot, but only the first three also fetch a
        // before and after star, since both star arrays hold three.
        for (int i = 0; i < _material_list.Length;++i)
        {
            _material_list[i] = m_tran.Find("material_" + i);
            if (i<_before_stars.Length)
            {
                _before_stars[i] = m_tran.Find("b_star_" + i).GetComponent<Image>();
                _after_stars[i] = m_tran.Find("a_star_"+i).GetComponent<Image>();
            }
        }

    }

	public override void InitEvent()
	{
        UGUIClickHandler.Get(m_tran.Find("close_btn")).onPointerClick += delegate (GameObject param0, PointerEventData param1)
        {
            HidePanel();
        };
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += delegate (GameObject param0, PointerEventData param1)
        {
            HidePanel();
        };
        var btn = m_tran.Find("upgrade_btn");
		UGUIClickHandler.Get(btn).onPointerClick+=onUpgradeBtnClick;
		for (int i = 0;i<_material_list.Length;++i)
		{
			UGUIClickHandler.Get(_material_list[i].gameObject).onPointerClick+=OnShowItemGuideWin;
		}

	}

	private void OnShowItemGuideWin(GameObject target, PointerEventData eventData) 
	{
		// Takes the digits after the last underscore of the object name, so material_2 gives index
		// 2; a slot at or beyond the consumed item count, or a null _upgrade_info, falls through
		// to the error tip.
		int index = int.Parse(target.name.Substring(target.name.LastIndexOf('_')+1));
		if (_upgrade_info!=null && index<_upgrade_info.Consume.Length)
		{
			UIManager.PopPanel<PanelItemGuide>(new object[]{_upgrade_info.Consume[index]},true,this);
		}
		else
		{
			UIManager.ShowTipPanel("Продв. настройки - ошибка данных");
		}

	}
	private void onUpgradeBtnClick(GameObject target, PointerEventData eventData) 
	{
		// The weapon config must arrive as the first show parameter; otherwise the click does
		// nothing.
		if (!HasParams() || !(m_params[0] is ConfigItemWeaponLine)) return;
		var mdata = m_params[0] as ConfigItemWeaponLine;

		p_weapon_strength_info_toc sdata = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(mdata.ID);
		// Looks up the entry one level above the current one, within the current state and
		// strengthen group; for example, level 5 in state 1 looks up level 6 in state 1.
		TDStrengthenLevel info = sdata != null ? ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(sdata.level+1,sdata.state,mdata.StrengthenGroup) : null;
		//Сообщение сервера
		if (sdata!=null && info!=null && info.State>sdata.state)
		{
			// Reaching here means the next level belongs to a higher state, so the upgrade may
			// proceed; the request needs the depot item's uid rather than the config ID.
			p_item idata = ItemDataManager.GetDepotItem(mdata.ID);
			if (idata!=null)
			{
				Singleton<StrengthenModel>.Instance.TosUpgradeWeapon(idata.uid);
			}
			else
			{
				HidePanel();
				UIManager.ShowTipPanel("У вас нет этого оружия");
			}
		}
		else
		{

			// Every other case closes the panel. No next level at all gets the first tip, while
			// missing strengthen data or a next level still in the same state gets the second.
			HidePanel();
			if (sdata != null && info == null)
			{
				TipsManager.Instance.showTips("Не модернизируется",default(Vector4),default(Vector2),3);
			}
			else
			{
				TipsManager.Instance.showTips("Макс. ур мастерства открывает модернизацию",default(Vector4),default(Vector2),3);
			}

	
		}
	}

    public override void OnShow()
	{
		if (!HasParams () || !(m_params [0] is ConfigItemWeaponLine))
			return;
		updateViewByData (m_params [0] as ConfigItemWeaponLine);
	}

	private void updateViewByData(ConfigItemWeaponLine info)
	{
		if(info == null)
		{
			return;
		}

		//更新数据
		ExtendFuncHelper.SetSprite(_item_img,ResourceManager.LoadIcon(info.Icon),info.SubType);
        _item_img.SetNativeSize();
		_name_txt.text = info.DispName;
		
		//获取强化数据
		p_weapon_strength_info_toc sdata = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(info.ID);
		// Asks for state+1 of this weapon; for example, state 1 fetches the state-2 line with its
		// consumed items and star count.
		_upgrade_info = sdata != null ? ConfigManager.GetConfig<ConfigWeaponStrengthenState>().getUpgradeInfo(sdata.weapon_id,sdata.state+1) : null;

		//Материалы
		for (int i = 0;i<_material_list.Length;++i)
		{
			var item = _material_list[i];
			// Slots past the number of consumed items are hidden, as are all slots when there is
			// no next state.
			if (_upgrade_info!=null && i<_upgrade_info.Consume.Length)
			{
				ExtendFuncHelper.TrySetActive(item.gameObject,true);
				//更新材料数据
				ConfigItemLine mdata = ItemDataManager.GetItem(_upgrade_info.Consume[i].ID);
				var iconimg = item.Find("Image").GetComponent<Image>();
				ExtendFuncHelper.SetSprite(iconimg,ResourceManager.LoadSprite("Icon",mdata.Icon),"");
				iconimg.SetNativeSize();
				var txt = item.Find("Text").GetComponent<Text>();
				p_item idata = ItemDataManager.GetDepotItem(_upgrade_info.Consume[i].ID);
				// Shows owned/required, green when enough is owned and red otherwise. Owning 3 of
				// 5 shows a red 3/5, and an item absent from the depot counts as 0.
				txt.text = string.Format("<color='{2}'>{0}/{1}</color>",idata!=null ? idata.item_cnt : 0,_upgrade_info.Consume[i].cnt,idata!=null && idata.item_cnt>=_upgrade_info.Consume[i].cnt ? "#00ff00" : "#ff0000");
			}
			else
			{
				ExtendFuncHelper.TrySetActive(item.gameObject,false);
			}
		}

		//Обновить звезду
		for (int i = 0;i<_before_stars.Length;++i)
		{
			var before = _before_stars[i];
			var after = _after_stars[i];
			// The current state lights that many before stars and the next state lights that many
			// after stars; state 1 with next state 2 lights before star 0 and after stars 0 and 1.
			before.enabled = sdata!=null && i<sdata.state;
			after.enabled = _upgrade_info!=null && i<_upgrade_info.State;
		}

		//Обновить информацию об улучшении
		TDStrengthenLevel sinfo = sdata != null ? ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(sdata.level,sdata.state,info.StrengthenGroup) : null;
		// Missing entries fall back to a new TDStrengthenLevel, so the stat rows below can read
		// fields without null checks.
		sinfo = sinfo!=null ? sinfo : new TDStrengthenLevel();
		// The after column uses level 1 of the next state.
		TDStrengthenLevel uinfo = _upgrade_info!=null ? ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(1,_upgrade_info.State,info.StrengthenGroup) : null;
		uinfo = uinfo!=null ? uinfo : new TDStrengthenLevel();
		//级别
		TDStrengthenLevel[] sstates = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(sdata.state,info.StrengthenGroup);
		TDStrengthenLevel[] ustates = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(uinfo.State,info.StrengthenGroup);
		// The last entry of a state's level list is taken as its highest level, and an empty or
		// missing list shows 0. This value also feeds the skill text at the end, which turns green
		// once the current level reaches it, for example 10/10, and stays red below it, for
		// example 7/10.
		TDStrengthenLevel sMaxStateLevel = sstates!=null && sstates.Length>0 ? sstates[sstates.Length-1] : null;
		TDStrengthenLevel uMaxStateLevel = ustates!=null && ustates.Length>0 ? ustates[ustates.Length-1] : null;
		_prop_txt_ary[0].Find("Text0").GetComponent<Text>().text = (sMaxStateLevel!=null ? sMaxStateLevel.Level : 0).ToString();
		_prop_txt_ary[0].Find("Text1").GetComponent<Text>().text = (uMaxStateLevel!=null ? uMaxStateLevel.Level : 0).ToString();
		// Shows state+1 capped at 4, so state 0 shows 1 and state 3 or above shows 4.
		_prop_txt_ary[1].Find("Text0").GetComponent<Text>().text = Math.Min(sinfo.State+1,4).ToString();
		_prop_txt_ary[1].Find("Text1").GetComponent<Text>().text = Math.Min(uinfo.State+1,4).ToString();
		//伤害
		_prop_txt_ary[2].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispDamage;
		// An arrow is appended only when the after value is strictly greater, so equal or lower
		// stats show without it; the same pattern repeats for each stat row below.
		_prop_txt_ary[2].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispDamage+(uinfo.DispDamage>sinfo.DispDamage ? " ↑" : "");
		_prop_txt_ary[3].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispShootSpeed;
		_prop_txt_ary[3].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispShootSpeed+(uinfo.DispShootSpeed>sinfo.DispShootSpeed ? " ↑" : "");
		_prop_txt_ary[4].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispFireRange;
		_prop_txt_ary[4].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispFireRange+(uinfo.DispFireRange>sinfo.DispFireRange ? " ↑" : "");
		_prop_txt_ary[5].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispAccuracy;
		_prop_txt_ary[5].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispAccuracy+(uinfo.DispAccuracy>sinfo.DispAccuracy ? " ↑" : "");
		_prop_txt_ary[6].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispRecoil;
		_prop_txt_ary[6].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispRecoil+(uinfo.DispRecoil>sinfo.DispRecoil ? " ↑" : "");
		//Пробивка
		_prop_txt_ary[7].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispPierce;
		_prop_txt_ary[7].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispPierce+(uinfo.DispPierce>sinfo.DispPierce ? " ↑" : "");
		//Вес
		_prop_txt_ary[8].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispWeight;
		_prop_txt_ary[8].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispWeight+(uinfo.DispWeight>sinfo.DispWeight ? " ↑" : "");
		//容量
		_prop_txt_ary[9].Find("Text0").GetComponent<Text>().text = "+"+sinfo.DispClipCap;
		_prop_txt_ary[9].Find("Text1").GetComponent<Text>().text = "+"+uinfo.DispClipCap+(uinfo.DispClipCap>sinfo.DispClipCap ? " ↑" : "");
		//技能总级别
		_level_txt.text = string.Format("Навыки: <color={2}>{0}/{1}</color>",sdata.level,sMaxStateLevel!=null ? sMaxStateLevel.Level : 0,sMaxStateLevel!=null && sdata.level>=sMaxStateLevel.Level ? "#00ff00" : "#ff0000");
	}

    public override void OnHide()
	{
		// Drops the show parameters; OnShow and the upgrade click both read the weapon from
		// m_params[0].
		m_params = null;
	}

    public override void OnBack()
	{

	}

    public override void OnDestroy()
	{


	}
	
	public override void Update()
	{


	}

	private void Toc_player_upgrade_weapon_strengthen_state(toc_player_upgrade_weapon_strengthen_state data)
	{
		// Closes the panel when handed an upgrade response.
		HidePanel();
	}

}
