/*
 * Runs the corps lottery panel. The server reply lists up to 12 prize slots, and the unlocked ones
 * become the spin order. Pressing the action button starts a highlight that cycles over those
 * slots and asks the model to draw after 3 seconds. The draw reply names the slot to stop on, and
 * Update halts there and then shows the reward. Clicking a locked slot checks corps level and
 * tribute before asking to unlock it. _play_time, _target_render and _tween_list are shared by the
 * click handlers, the replies and Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

class PanelCorpsLottery : BasePanel
{

	/// <summary>
	/// Stays null until a counts reply arrives, and the action button refuses to draw while it is
	/// null.
	/// </summary>
	toc_corps_getlotterycounts _times_data = null;
	int _lottery_cost;
	/// <summary>
	/// Realtime value when the current spin started; 0 means no spin is running.
	/// </summary>
	float _play_time;
	/// <summary>
	/// Slot the spin must stop on, taken from the draw reply; while it is null the spin keeps
	/// cycling.
	/// </summary>
	CorpsLotteryItemRender _target_render;
	/// <summary>
	/// Unlocked slots in slot order, in the order the highlight visits them.
	/// </summary>
	CorpsLotteryItemRender[] _tween_list;

	public Image hit_img;
	public Button action_btn;
	public Text tips_txt;
	public Text info_txt;
	public Text m_num;
	public CorpsLotteryItemRender[] item_list;

	public PanelCorpsLottery()
	{
		SetPanelPrefabPath("UI/Corps/PanelCorpsLottery");

		AddPreLoadRes("Atlas/Icon", EResType.Atlas);
		AddPreLoadRes("Atlas/Corps", EResType.Atlas);
		AddPreLoadRes("UI/Corps/PanelCorpsLottery", EResType.UI);

	}
	

	public override void Init()
	{
		_lottery_cost = ConfigManager.GetConfig<ConfigMisc>().GetLine("corps_lettery_consume").ValueInt;
		hit_img = m_tran.Find("frame/hit_img").GetComponent<Image>();
		action_btn = m_tran.Find("frame/action_btn").GetComponent<Button>();
		tips_txt = m_tran.Find("frame/tips_txt").GetComponent<Text>();
		info_txt = m_tran.Find("frame/info_txt").GetComponent<Text>();
		m_num = m_tran.Find("frame/action_btn/Text").GetComponent<Text>();

		// The panel has a fixed 12 slots, found as "frame/item_0" to "frame/item_11".
		item_list = new CorpsLotteryItemRender[12];
		for (int i = 0; i < item_list.Length; i++)
			item_list[i] = m_tran.Find("frame/item_" + i).gameObject.AddComponent<CorpsLotteryItemRender>();
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("frame/close_btn")).onPointerClick += (GameObject target, PointerEventData eventData) => { HidePanel(); };

		UGUIClickHandler.Get(action_btn.gameObject).onPointerClick += OnActionBtnClick;

		foreach (var item in item_list)
			UGUIClickHandler.Get(item.gameObject).onPointerClick += OnLotteryItemClick;
	}


	void OnUpdatePlayerData()
	{
		tips_txt.text = "Цена за каждое получение" + _lottery_cost + " х монет отряда";
		info_txt.text = "Монеты отряда:" + PlayerSystem.roleData.corps_coin;
	}

	/// <summary>
	/// Only locked slots react. A click during a spin, on an unlocked slot or on a slot with
	/// missing data does nothing beyond an optional tip.
	/// </summary>
	void OnLotteryItemClick(GameObject target, PointerEventData eventData)
	{
		if (_play_time > 0f)
		{
			TipsManager.Instance.showTips("Не торопитесь, награда еще разыгрывается!");
			return;
		}

		var render = target.GetComponent<CorpsLotteryItemRender>(); 
		if (render != null && render.m_renderData is CDCorpLotteryItem)
		{
			var vo = render.m_renderData as CDCorpLotteryItem;
			if (vo == null || vo.info == null || vo.unlocked)
				return;
				
			//军团等级不足
			if (CorpsDataManager.m_corpsData.level < vo.info.CorpsLevel)
			{
				UIManager.ShowTipPanel("Низкий ур отряда");
				return;
			}

			//军团贡献度不足
			if (CorpsDataManager.m_corpsData.tribute < vo.info.Tribute)
			{
				var currentContribute = CorpsDataManager.m_corpsData.tribute;
				var needContribute = vo.info.Tribute;
				UIManager.ShowTipPanel(string.Format("Недостаточно очков создания: {0} из {1}", currentContribute.ToString(), needContribute.ToString()));
				return;
			}

			var contribute2 = CorpsDataManager.m_corpsData.tribute;
			var need2 = vo.info.Tribute;
			// Shows current and required tribute. The unlock request goes out only if the player
			// confirms the dialog.
			var confirmContent = "Очки создания отряда:"+contribute2+"\nОчки создания для разблокирования:"+need2 +
				"\n\nПотратить очки создания для разблокирования?";
			UIManager.ShowTipPanel(confirmContent,() => { 
				Singleton<CorpsModel>.Instance.UnlockLotteryItem(vo.info.ID);
			}, null, true, true);
		}
	}

	void OnActionBtnClick(GameObject target, PointerEventData eventData)
	{
		if (_play_time > 0f)
		{
			TipsManager.Instance.showTips("Не торопитесь, награда еще разыгрывается!");
			return;
		}

		// Blocks the draw when the counts are unknown or already used up, for example cur 5 of
		// total 5.
		if (_times_data == null || _times_data.cur_counts >= _times_data.total_counts)
		{
			TipsManager.Instance.showTips("Попытки исчерпаны!");
			return;
		}

		if (PlayerSystem.CheckMoney(_lottery_cost, EnumMoneyType.CORPS_COIN))
		{
			// Starting the clock makes Update move hit_img. The draw request itself is delayed 3
			// seconds so the spin is visible before the result arrives.
			_play_time = Time.realtimeSinceStartup;
			_target_render = null;
			ExtendFuncHelper.TrySetActive(hit_img.gameObject, true);
			TimerManager.SetTimeOut(3f, Singleton<CorpsModel>.Instance.DoLottery);
		}
	}

	public override void OnShow()
	{
		// Clearing the counts blocks drawing until this show's data request has been answered.
		_times_data = null;
		OnUpdatePlayerData();
		Singleton<CorpsModel>.Instance.TosGetLotteryData(true);
	}
	

	
	public override void OnHide()
	{
		_play_time = 0f;
		_target_render = null;
		_times_data = null;
		// Cancels a draw still waiting on its 3-second delay, so closing the panel sends no
		// request.
		TimerManager.RemoveTimeOut(Singleton<CorpsModel>.Instance.DoLottery);
	}

	public override void OnBack()
	{
		UIManager.ShowPanel<PanelCorps>();
	}
	
	public override void OnDestroy()
	{
		
	}

	
	public override void Update()
	{
		// With no spin, or with no unlocked slots to cycle over, the state is reset and nothing
		// moves.
		if (_play_time == 0f || _tween_list == null || _tween_list.Length == 0)
		{
			_play_time = 0f;
			_target_render = null;
			return;
		}
		var time = Time.realtimeSinceStartup - _play_time;
		var second = 1f;
		// The highlight runs through the whole list once per second. For example, with 4 slots at
		// time 0.6, (0.6*4)/1 = 2.4, which gives index 2.
		var render = _tween_list[(int)((time * _tween_list.Length) / second) % _tween_list.Length];
		hit_img.transform.localPosition = render.transform.localPosition;
		bool hit = _target_render != null && _target_render == render;
		// The spin stops when the highlight reaches the target slot, or after 15 seconds without a
		// match, which shows the timeout tip.
		if (hit || time > 15f)
		{
			_play_time = 0f;
			_target_render = null;
			if (hit && render.Data != null && render.Data.item_info != null)
			{
				var _data = render.Data;
				ItemInfo[] reward_data = null;
				if (_data.item_info.Type == "buff")
				{
					reward_data = new ItemInfo[]{new BuffInfo(){
						// For buff prizes RewardId is parsed as an int, and int.Parse throws if it
						// is not numeric text. Other types look RewardId up in the reward config.
						ID = int.Parse(_data.item_info.RewardId),
						buff_name = _data.item_info.ItemName,
						icon = _data.item_info.Icon
					}};
				}
				else
				{
					reward_data = ConfigManager.GetConfig<ConfigReward>().GetLine(_data.item_info.RewardId).ItemList;
				}
				if (reward_data != null)
					TimerManager.SetTimeOut(0.5f, () => { 
						PanelRewardItemTipsWithEffect.DoShow(reward_data,false);
					});
			}
			else
			{
				UIManager.ShowTipPanel("Превышен лимит ожидания");
			}
		}
	}

	void Toc_player_attribute(CDict data)
	{
		OnUpdatePlayerData();
	}


	void Toc_corps_openlottery(toc_corps_openlottery rmo)
	{
		// Slots beyond the received list are hidden. Only unlocked slots join the spin list, and
		// the highlight is hidden until the next draw.
		var items = rmo.list;
		var list = new List<CorpsLotteryItemRender>();
		for (int i = 0; i < item_list.Length; i++)
		{
			var item = item_list[i];
			if (items != null && i < items.Length)
			{
				ExtendFuncHelper.TrySetActive(item.gameObject, true);
				item.SetData(new CDCorpLotteryItem(items[i]));
				if (item.Data.unlocked)
					list.Add(item);
			}
			else
			{
				ExtendFuncHelper.TrySetActive(item.gameObject, false);
			}
		}
		ExtendFuncHelper.TrySetActive(hit_img.gameObject, false);
		_tween_list = list.ToArray();
	}

	void Toc_corps_getlotterycounts(toc_corps_getlotterycounts rmo)
	{
		_times_data = rmo;
		// Shows the remaining draws as total minus current. For example, total 5 and cur 2 gives
		// 3.
		m_num.text = "(" + (rmo.total_counts - rmo.cur_counts).ToString() + "раз(а))";
	}

	void Toc_corps_uselottery(toc_corps_uselottery rmo)
	{
		_target_render = null;
		// Result 1 means no draws are left, and any other nonzero code is shown as a corps coin
		// shortage. Both end the spin at once.
		if (rmo.result != 0)
		{
			_play_time = 0f;
			UIManager.ShowTipPanel(rmo.result == 1 ? "Недостаточно попыток" : "Мало монет отряда, получите ещё после взноса в отряд");
			return;
		}
		var box_id = rmo.box_id;
		// The first slot whose box ID equals the reply's box_id becomes the stop target. If none
		// matches, Update ends the spin after 15 seconds.
		for (int i = 0; i < item_list.Length; i++)
		{
			var item = item_list[i];
			if (item.Data != null && item.Data.info.ID == box_id)
			{
				_target_render = item;
				break;
			}
		}
		Singleton<CorpsModel>.Instance.TosGetLotteryData(false);
	}

	void Toc_corps_buylotterybox(toc_corps_buylotterybox rmo)
	{
		if (rmo.result != 0)
		{
			// Result 1 is shown as a low corps level and any other nonzero code as a corps coin
			// shortage.
			UIManager.ShowTipPanel(rmo.result == 1 ? "Низкий ур отряда" : "Мало монет отряда, получите ещё после взноса в отряд");
			return;
		}
		TipsManager.Instance.showTips("Открыто");
	}
}

class CorpsLotteryItemRender : ItemRender
{
    /// <summary>
    /// Holds the last value given to OnSetData. Data reads m_renderData instead.
    /// </summary>
    private CDCorpLotteryItem _data;

    //下属物体组件
    public Image ItemImg;
    public Text ItemNametxt;
    public Text ItemNumTxt;

    public CDCorpLotteryItem Data
    {
        get
        {
            return m_renderData as CDCorpLotteryItem;
        }
    }

    public override void Awake()
    {
        ItemImg = transform.Find("item_img").GetComponent<Image>();
        ItemNametxt = transform.Find("num_txt").GetComponent<Text>();
        ItemNumTxt = transform.Find("num").GetComponent<Text>();
    }

    /// <summary>
    /// Draws a slot. With prize info it shows the icon and splits the prize name into a name part
    /// and an amount part. Without prize info it shows a lock sprite and the required corps level.
    /// </summary>
    protected override void OnSetData(object data)
    {
        _data = data as CDCorpLotteryItem;
        if (_data == null || _data.info == null)
            return;
        if (_data.item_info != null)
        {
            if (string.IsNullOrEmpty(_data.item_info.Icon))
            {
                // With no icon of its own, the prize uses the icon of the first item in its reward
                // line.
                var reward = ConfigManager.GetConfig<ConfigReward>().GetLine(_data.item_info.RewardId);
                var item = reward != null && reward.ItemList != null && reward.ItemList.Length > 0 ? ItemDataManager.GetItem(reward.ItemList[0].ID) : null;
                ExtendFuncHelper.SetSprite(ItemImg, item != null?ResourceManager.LoadIcon(item.Icon):null, item != null ? item.SubType : "");
				if (item != null&&(item.SubType==GameConst.WEAPON_SUBTYPE_WEAPON1 || item.SubType==GameConst.WEAPON_SUBTYPE_WEAPON2))
				{
					// Weapon icons are shrunk and tilted. Every other branch resets scale and
					// rotation, because a render can be reused for another prize.
					this.ItemImg.transform.localScale = new Vector3(0.55f,0.55f);
					this.ItemImg.transform.eulerAngles = new Vector3(0,0,-25);
				}
				else
				{
					this.ItemImg.transform.localScale = Vector3.one;
					this.ItemImg.transform.eulerAngles = Vector3.zero;
				}
            }
            else
            {
                ExtendFuncHelper.SetSprite(ItemImg, ResourceManager.LoadIcon(_data.item_info.Icon));
                this.ItemImg.transform.localScale = Vector3.one;
                this.ItemImg.transform.eulerAngles = Vector3.zero;
            }

            ItemImg.SetNativeSize();

            var name = _data.item_info.ItemName;
            string modifiedName = "";
            string number = "";

            // Splits at the first lowercase 'x' anywhere in the name. For example, "Gold x10"
            // becomes "Gold " and "x10".
            int xIndex = name.IndexOf('x');
            if ( xIndex!= -1)
            {
                modifiedName = name.Substring(0, xIndex);
                number = name.Substring(xIndex);
            }
            else
            {
                // Splits after the last non-digit that is followed by a digit. For example, "Ammo
                // 25 pcs" becomes "Ammo " and "25 pcs". If the regex does not match, both texts
                // stay empty.
                Regex regex = new Regex(@"^(.*[^0-9])([0-9]+.*)$");
                Match match = regex.Match(name);
                if (match.Success)
                {
                    modifiedName = match.Groups[1].Value;
                    number = match.Groups[2].Value;
                }else
                {
                    Logger.Error("奖励名称有点奇怪,请联系前端");
                }
                
            }

            ItemNametxt.text = modifiedName;
            ItemNumTxt.text = number;
            ItemNumTxt.fontSize = 24;
        }
        else{
            ExtendFuncHelper.SetSprite(ItemImg, ResourceManager.LoadSprite("Corps", "lock"));
            this.ItemImg.transform.localScale = Vector3.one;
            this.ItemImg.transform.eulerAngles = Vector3.zero;
            ItemImg.SetNativeSize();
            ItemNametxt.text = "Отряда"+_data.info.CorpsLevel+" ур";
            ItemNumTxt.text = "<color='FFFFFF'>Разблокировано</color>";
            ItemNumTxt.fontSize = 20;
        }

        ItemNumTxt.fontSize = 18;
	}
}

class CDCorpLotteryItem
{
	public TDCorpsLotteryBox info;
	public TDCorpsLottery item_info;
	public bool unlocked;
	/// <summary>
	/// With null input, info and item_info stay null and unlocked stays false, so OnSetData draws
	/// nothing.
	/// </summary>
	public CDCorpLotteryItem(p_corps_lotterybox sdata)
	{
		if (sdata != null)
		{
			info = ConfigManager.GetConfig<ConfigCorpsLotteryBox>().GetLine(sdata.box_id);
			item_info = ConfigManager.GetConfig<ConfigCorpsLottery>().GetLine(sdata.lottery_id);
			unlocked = sdata.can_use;
		}
	}
}
