/*
 * Shows the awakening panel for one weapon: its icon, the awakening material with the owned count,
 * a luck progress bar, and the current and next awakening levels drawn as half and full cells. It
 * also shows the description and cost of the next level. OnShow takes the weapon from the first
 * show parameter, looks up its strengthen data, and redraws through OnUpdateView, which does
 * nothing unless both are found. The confirm button opens a confirmation tip whose callback sends
 * the awaken request by depot uid. Toc_player_weapon_awaken reacts to a result for the shown
 * weapon with an effect and a sound, then redraws after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

class PanelWeaponWakeup : BasePanel
{
	private ConfigItemWeaponLine _data;
	/// <summary>
	/// Strengthen data of the shown weapon; it is refreshed on show and when an awaken result for
	/// this weapon arrives.
	/// </summary>
	private p_weapon_strength_info_toc _sdata;
	private ConfigItemLine _materail_data;

    public Transform weapon_item;
    public Transform material_item;
    public Transform lucky_value_pb;
    public GameObject level_render;
    public Transform last_level_canvas;
    public Transform next_level_canvase;
    public Text info_txt;
    public Text cost_txt;
    public Button confirm_btn;

	private UIEffect _effect_player;
	public PanelWeaponWakeup()
	{
		SetPanelPrefabPath("UI/Strengthen/PanelWeaponWakeup");
		AddPreLoadRes("Atlas/Strengthen",EResType.Atlas);
        AddPreLoadRes("UI/Strengthen/PanelWeaponWakeup",EResType.UI);
	}

	public override void Init()
	{
		// The awakening material is resolved once here, taking its item ID from the ValueInt of
		// the misc config key weapon_awaken_item.
		_materail_data = ItemDataManager.GetItem(ConfigManager.GetConfig<ConfigMisc>().GetLine("weapon_awaken_item").ValueInt);
        weapon_item = transform.Find("frame/weapon_item");
        material_item = transform.Find("frame/material_item");
        lucky_value_pb = transform.Find("frame/lucky_value_pb");
        level_render = transform.Find("frame/LevelItemRender").gameObject;
        last_level_canvas = transform.Find("frame/last_level_canvas");
        next_level_canvase = transform.Find("frame/next_level_canvas");
        info_txt = transform.Find("frame/ScrollDataGrid/info_txt").GetComponent<Text>();
        cost_txt = transform.Find("frame/confirm_btn/cost_txt").GetComponent<Text>();
        confirm_btn = transform.Find("frame/confirm_btn").GetComponent<Button>();

	}

    public override void InitEvent()
	{
        UGUIClickHandler.Get(transform.Find("frame/close_btn")).onPointerClick += delegate (GameObject target, PointerEventData evt)
        {
            HidePanel();
        };
        UGUIClickHandler.Get(confirm_btn.gameObject).onPointerClick += OnConfirmBtnClick;
	}

	private void OnConfirmBtnClick(GameObject target, PointerEventData eventData) 
	{
        // The awaken group line for the weapon supplies the material count shown in the prompt;
        // without strengthen data or that line, the click does nothing.
        TDWeaponAwakenGroup wdata = _sdata!=null ? ConfigManager.GetConfig<ConfigWeaponAwakenGroup>().GetLine(_sdata.weapon_id) : null;
		if (wdata == null) return;
		// OnConfirmWakeup runs only if the player confirms the tip; a missing material shows its
		// name as ???.
		UIManager.ShowTipPanel(string.Format("{1}: потратить {0} для активации?",wdata.ItemNum,_materail_data != null ? _materail_data.DispName : "???"),OnConfirmWakeup,null,true);
	}

	private void OnConfirmWakeup()
	{
		// Finds the owned weapon through GetDepoUnlimitItem; no request is sent if it is not
		// found.
		p_item item = _data!=null ? ItemDataManager.GetDepoUnlimitItem(_data.ID) : null;
		if (item == null) return;
		Singleton<StrengthenModel>.Instance.TosWakeupWeapon(item.uid);
		
	}

    public override void OnShow()
	{
        // Both are cleared first, so a show without a valid weapon config or strengthen data makes
        // OnUpdateView return and leaves the widgets as they were.
        _data = null;
        _sdata = null;
		if (HasParams()) _data = m_params[0] as ConfigItemWeaponLine;
        if (_data!=null)
        {
            _sdata = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(_data.ID);
        }
        OnUpdateView();
	}

	private void OnUpdateView() 
    {
        if (_data == null || _sdata == null) return;
        //武器数据更新
        Image iconimg = weapon_item.Find("item_img").GetComponent<Image>();
        ExtendFuncHelper.SetSprite(iconimg,ResourceManager.LoadIcon(_data.Icon),_data.SubType);
        iconimg.SetNativeSize();
        weapon_item.Find("name_txt").GetComponent<Text>().text = _data.DispName;
        //更新材料数据
        if (_materail_data != null)
        {
            iconimg = material_item.Find("avatar_img").GetComponent<Image>();
            ExtendFuncHelper.SetSprite(iconimg,ResourceManager.LoadIcon(_materail_data.Icon),_materail_data.SubType);
            iconimg.SetNativeSize();
            material_item.Find("name_txt").GetComponent<Text>().text = _materail_data.DispName;
            p_item mdata = ItemDataManager.GetDepotItem(_materail_data.ID);
            material_item.Find("num_txt").GetComponent<Text>().text = (mdata!=null ? mdata.item_cnt : 0).ToString();
        }
        //更新幸运进度
        p_awaken_data wdata = _sdata.awaken_data!=null ? _sdata.awaken_data : new p_awaken_data();
        // Config for the next awakening level (current level + 1); null means no further level is
        // configured and the view shows the max state.
        TDWeaponAwaken ldata = ConfigManager.GetConfig<ConfigWeaponAwaken>().GetWakeupLevelData(_sdata.weapon_id,wdata.level+1);
        int max_random = 0;
        if (ldata!=null)
        {
            max_random = ldata.GetMaxRandom();
            // Bar fill is times / (max_random - 1); for example, 2 tries with a max of 5 fill half
            // the bar. A max of 1 or less, or no next level, shows a full bar.
            lucky_value_pb.Find("value_img").GetComponent<Image>().fillAmount = max_random>1 ? ((float)wdata.times)/((float)(max_random-1)) : 1;
        }
        else
        {
            lucky_value_pb.Find("value_img").GetComponent<Image>().fillAmount = 1;
        }
        lucky_value_pb.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}",wdata.times,max_random);

        int level = wdata.level;
        int index = 0;
        Transform lvcell = null;
        // Both canvases are emptied first, so cells not refilled below show no fill.
        for (int i = 0;i<last_level_canvas.childCount;++i)
        {
            lvcell = last_level_canvas.GetChild(i);
            Image lvimg = lvcell.GetComponent<Image>();
            lvimg.fillAmount = 0;
        }
        for (int i = 0;i<next_level_canvase.childCount;++i)
        {
            lvcell = next_level_canvase.GetChild(i);
            Image lvimg = lvcell.GetComponent<Image>();
            lvimg.fillAmount = 0;
        }
        // Each cell holds two levels: even indices set half fill and odd indices full fill, so
        // level 3 gives cell 0 full and cell 1 half. Cells that do not exist yet are cloned from
        // level_render.
        for (index = 0;index<level;++index)
        {
            int i = index/2;
            if (i<last_level_canvas.childCount)
            {
                lvcell = last_level_canvas.GetChild(i);
            }
            else
            {
                lvcell = UIHelper.Instantiate(level_render).transform;
                lvcell.SetParent(last_level_canvas,false);
            }
            ExtendFuncHelper.TrySetActive(lvcell.gameObject,true);
            Image lvimg = lvcell.GetComponent<Image>();
            lvimg.fillAmount = index%2==1 ? 1 : 0.5f;
            
        }
        // Hides children from index level upward; with 5 children and level 3, children 3 and 4
        // are hidden, and nothing is hidden when level reaches the child count.
        int lv_len = last_level_canvas.childCount - level;
        for (;lv_len>0;--lv_len)
        {
            ExtendFuncHelper.TrySetActive(last_level_canvas.GetChild(last_level_canvas.childCount-lv_len).gameObject,false);
        }
        // The next canvas shows the target AwakenLevel of the next config, or repeats the current
        // level when there is none.
        level = ldata!=null ? ldata.AwakenLevel : wdata.level;
        index = 0;
        for (;index<level;++index)
        {
            int i = index/2;
            if (i<next_level_canvase.childCount)
            {
                lvcell = next_level_canvase.GetChild(i);
            }
            else
            {
                lvcell = UIHelper.Instantiate(level_render).transform;
                lvcell.SetParent(next_level_canvase,false);
            }
            ExtendFuncHelper.TrySetActive(lvcell.gameObject,true);
            Image lvimg = lvcell.GetComponent<Image>();
            lvimg.fillAmount = index%2==1 ? 1 : 0.5f;
        }
        lv_len = next_level_canvase.childCount - level;
        for (;lv_len>0;--lv_len)
        {
            ExtendFuncHelper.TrySetActive(next_level_canvase.GetChild(next_level_canvase.childCount-lv_len).gameObject,false);
        }
        
        if (ldata!=null)
        {
            string desc = ldata.Desc;
            // Appends a promotion line listing the display names of PromoteCon items that resolve;
            // IDs with no item are skipped.
            if (ldata.PromoteCon!=null && ldata.PromoteCon.Length>0)
            {
                List<string> spnames = new List<string>();
                foreach (int spid in ldata.PromoteCon)
                {
                    ConfigItemLine irenderData = ItemDataManager.GetItem(spid);
                    if (irenderData!=null)
                    {
                        spnames.Add(irenderData.DispName);
                    }
                }
                desc += string.Format("\nУлучшение (именн. {0}): {1}",string.Join(",",spnames.ToArray()),ldata.PromoteDesc);
            }
            info_txt.text = desc;
            // The cost is the awaken group's ItemNum, the same count the confirm prompt shows.
            cost_txt.text = ConfigManager.GetConfig<ConfigWeaponAwakenGroup>().GetLine(_sdata.weapon_id).ItemNum.ToString();
        }
        else
        {
            // At the top level the text switches to the max-activation note and the cost is
            // cleared.
            info_txt.text = "<color=#64c6ff>Мак. активация</color>";
            cost_txt.text = "";
        }
        
    }

    public override void OnHide()
	{
		if (_effect_player!=null)
		{
			_effect_player.Destroy();
			_effect_player = null;
		}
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

	private void Toc_player_weapon_awaken(toc_player_weapon_awaken data)
	{
	    // Ignores results while the panel is closed or for a different weapon; for the shown
	    // weapon it re-reads the strengthen data before redrawing.
	    if (!IsOpen()) return;
		if (_data!=null && _data.ID == data.weapon_id)
		{
			_sdata = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(_data.ID);
			// A shared effect and the success or failure sound play at once; the result effect and
			// the redraw wait 1.5 seconds.
			UIEffect.ShowEffect(weapon_item,"UI_juexing02",2f,new Vector2(-95f,-35f),true);
			if (data.ret_code)
			{
				AudioManager.PlayUISound("strengthenWakeUpSuccess",true);
			}
			else
			{
				AudioManager.PlayUISound("strengthenWakeUpFail",true);
			}

			Action callback = () => {
			    // The panel may close during the delay, so the callback checks again before
			    // touching widgets.
			    if (!IsOpen()) return;
                if (data.ret_code)
				{
					UIEffect.ShowEffect(weapon_item,"UI_juexingchenggong",1.5f,new Vector2(30,10),true);

				}
				else
				{
					UIEffect.ShowEffect(weapon_item,"UI_juexingshibai",1.5f,new Vector2(30,10),true);
					
				}
				OnUpdateView();
			};
            TimerManager.SetTimeOut(1.5f, callback);
		}

	}

}
