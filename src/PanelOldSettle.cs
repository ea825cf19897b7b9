/*
 * Shows the end-of-match settlement screen in three stages: an item-reward popup, then a player
 * scoreboard with win/lose and an animated experience bar, then a list of the weapons used, where
 * they can be repaired. Static network handlers store the match result and the reward in static
 * fields and set a dirty flag. OnShow and Update read those fields and rebuild the view through
 * updateData. The next button and the popup's hit area move through the stages. The last stage
 * hides the panel, which clears the stored data so the next show needs fresh results.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class PanelOldSettle : BasePanel
{
    /// <summary>
    /// Set in OnShow when the panel opens with no settlement data: true unless the world is in
    /// battle-viewing mode, just before the panel hides itself.
    /// </summary>
    public static bool m_bMandatoryQuit = false;

	/// <summary>
	/// 经验条填充时间。右侧面板的经验条会快速上涨，然后以该时间填满经验条，期间可以是动画。
	/// </summary>
	private const float EXP_FILL_TIME = 0.5f;
    /// <summary>
    /// -1 means no mentor points are pending. The master-grade handler stores the count, and the
    /// first step past the reward popup shows it once and resets it to -1.
    /// </summary>
    private static int masterGradePoint = -1;    //教师经验

    /// <summary>
    /// Stamped with the real time in each OnShow; stays at float.MaxValue until the panel is first
    /// shown.
    /// </summary>
    public static float m_panelStartTime = float.MaxValue;
	//--------------------------------------
	/// <summary>
	/// 记录本局获胜阵营。
	/// 注意：流程中如果没有服务器返回的游戏结果数据，它的值为 0 。
	/// </summary>
	public static int	win_camp;
	/// <summary>
	/// 记录阵营1平均荣耀
	/// </summary>
	public static int	avg_honor_1;
	/// <summary>
	/// 记录阵营2平均荣耀
	/// </summary>
	public static int	avg_honor_2;
	/// <summary>
	/// 记录本局游戏的场景类型。来自于服务器返回的游戏结果数据的 scene_type。
	/// </summary>
	public static string scene_type;
	/// <summary>
	/// 记录本局游戏的场景类型的子类型。来自于服务器返回的游戏结果数据的 scene_subtype。
	/// </summary>
	public static string scene_subtype;
	/// <summary>
	/// 记录本局游戏是否是异常结速。
	/// 注意：流程中如果没有服务器返回的游戏结果数据，它的值为 false 。
	/// </summary>
	public static bool	abnormal_finish;
	/// <summary>
	/// 记录本局游戏游戏玩了多久。
	/// 注意：流程中如果没有服务器返回的游戏结果数据，它的值为 0 。
	/// </summary>
	public static float	game_time;
	/// <summary>
	/// 记录本局游戏有哪些玩家。主要用于在结算界面显示玩家的数据。包含玩家的战局内ID，玩家数据等。
	/// </summary>
	public static SDSettlePlayer[] settle_data;
	/// <summary>
	/// Copied from the result packet's game_round.
	/// </summary>
	public static int game_round;
	/// <summary>
	/// Filled from the result packet's scene_type, not from a rule field, and passed as the only
	/// argument to the share panel.
	/// </summary>
	public static string gameRule;
	/// <summary>
	/// One-based slot index of the local player, written only by the fixed-slot (survival, defend,
	/// world boss) layout in updateData.
	/// </summary>
	public static int self_rank;
	/// <summary>
	/// 记录玩家的本局奖励数据。如果没有服务器返回的游戏奖励数据，它的值为 null 。
	/// </summary>
	private static toc_player_game_reward	reward_data;
	/// <summary>
	/// 记录本局游戏的全部数据。主要用于分享。当没有服务器返回的游戏结果数据时，它的值为 null 。
	/// </summary>
	internal static toc_fight_game_result	game_result = null;

	/// <summary>
	/// 记录玩家本人在参与该局游戏的数据。主要用于分享。
	/// </summary>
	public static SDSettlePlayer self_share;
	//------------------------------------------

	/// <summary>
	/// 一次性队列，专用于排队显示武器升级面板。使用PushWeaponLevelup新增一个排队
	/// </summary>
	private static Queue<object[]> weapon_lvup_queue = new Queue<object[]>();
	/// <summary>
	/// Set by the result handler when the local player is MVP or gold/silver ace in a pvp scene at
	/// level 5 or above on the listed platforms. Whichever branch of onSubViewHandler hides the
	/// panel reads it and then resets it to false.
	/// </summary>
	public static bool isMVPOrACE = false;
	/// <summary>
	/// True from the moment a result packet arrives or the panel shows, until OnHide or OnDestroy.
	/// </summary>
	public static bool isShowSerttle=false;
	//---------------------------------------------
    public PanelOldSettle()
    {
        this.m_pixelPrefect = false;
        // The weapon item render prefab is preloaded here because Init instantiates the weapon
        // list from it through LoadUIRef.
        this.SetPanelPrefabPath("UI/Battle/PanelSettle");
        this.AddPreLoadRes("UI/Battle/PanelSettle", EResType.UI);
		this.AddPreLoadRes("UI/Battle/SettleWeaponItemRender", EResType.UI);
        this.AddPreLoadRes("Atlas/Battle", EResType.Atlas);
        this.AddPreLoadRes("Atlas/Settle", EResType.Atlas, true);
        this.AddPreLoadRes("Atlas/Icon", EResType.Atlas);
    }
	//---------------------------------------
	//可修改内容
	//---------------------------------------
	private float _exp_fill_start_time = float.MaxValue;		// 资源经验条从原来填充到最终值的动画开始时间。取值可以 float.MaxValue 表示动画不启动。
	/// <summary>
	/// 资源经验条填充的最终值
	/// </summary>
	private float _exp_fill_new_value;
	/// <summary>
	/// 奖励继续继续按钮的解锁时间
	/// </summary>
	private float _unlock_time=0f;
	/// <summary>
	/// 玩家本人在本局中的数据
	/// </summary>
	protected SDSettlePlayer self_data;
	//---------------------------------------
	//场景组件预设结构树Getter引用-start
	//---------------------------------------
	//右侧资源条；普通胜负信息图片
	private Image _result_img;
	//玩家1胜负结果；玩家2胜负结果
	private Image _camp1_img, _camp2_img;
	//经验条
	private Image _exp_new, _exp_old;
	//战狼等级；战狼当前回合经验值；获得金币数值；获得荣誉数值；
	private Text _lvl_txt, _exp_txt, _gold_txt, _honour_txt;
	//规则说明
	private Text _rule_txt;
	//--------------------------------------
	//中侧，【比分】信息区上方阵营按钮
	protected Image _camp0_img;
	/// <summary>
	/// 玩家1胜负结果文字
	/// </summary>
	private Text _camp1_result_txt;
	/// <summary>
	/// 玩家2胜利结果文字
	/// </summary>
	private Text _camp2_result_txt;

	//---------------------------------------
	//下方，获得荣誉勋章按钮
	private Button _double_btn;
	//---------------------------------------
	//左侧分享按钮
	private Button _share_btn;
	//--------------------------------------
	//获得荣誉勋章按钮特效
	private UIEffect _double_effect;
	//--------------------------------------
	//恭喜获得奖励特效
	private UIEffect _gongxi_effect;
	//--------------------------------------

	//---------------------------------------
	//左侧武器容器视图瓦片列表gameobject
	private GameObject	_weapon_canvas;
	//左侧武器容器视图列表组件
	private DataGrid	_weapon_list;
	//修武所有按钮消耗数据
	private Text m_txtFixAllCost;
	//修武器按钮
	private Button m_btnFixAll;
	//--------------------------------------

	//---------------------------------------
	//中间玩家容器视图瓦片列表gameobject
	private GameObject	_player_canvas;
	//积分文字
	private Text		_score_lbl;
	//--------------------------------------
	//中间奖励信息提示
	private Text m_addictionInfo;
	//---------------------------------------
	//场景组件预设结构树Getter引用-End
	//---------------------------------------

	protected int MaxPlayerCount = 10;
	//------------------
	//有多人强制战局（僵尸）
	protected SettlePlayerItemRender[]	_player_list;
	//------------------
	//----------------------------------------
	//弹出菜单，多分成两部分：上部分是平均得分面板，下部分是获得 道具列表。
	private GameObject	_popup_canvas;
	/// <summary>
	/// Faded from 0 to 1 in Update, starting one second after the popup opens.
	/// </summary>
	private CanvasGroup	_reward_group;
	/// <summary>
	/// Seven fixed reward slots. Any item rewards beyond the seventh are not displayed, and unused
	/// slots are hidden.
	/// </summary>
	private Transform[]	_reward_list;
	//----------------------------------------
	private DataGrid m_playersettle;
	/// <summary>
	/// Set only for the non-fixed-slot layout. Update uses its null check to tell which layout is
	/// active before it syncs scrolling.
	/// </summary>
	private DataGrid m_camps;
	/// <summary>
	/// The camp column's cell height is resized to fit the player count; see updateData.
	/// </summary>
	private GridLayoutGroup m_gout;
	//------------------------------------------
	override public void Init()
    {
        // Looks up every widget by its path under the prefab root. A missing child throws here,
        // except the two repair widgets, which are null-checked.
        this._result_img = this.m_tran.Find("result_img").GetComponent<Image>();
		this._exp_new = this.m_tran.Find("exp_new").GetComponent<Image>();
		this._exp_old = this.m_tran.Find("exp_old").GetComponent<Image>();
		this._lvl_txt = this.m_tran.Find("lvl_txt").GetComponent<Text>();
		this._exp_txt = this.m_tran.Find("exp_txt").GetComponent<Text>();
		this._gold_txt = this.m_tran.Find("gold_txt").GetComponent<Text>();
		this._honour_txt = this.m_tran.Find("honour_txt").GetComponent<Text>();
		this._double_btn = this.m_tran.Find("double_btn").GetComponent<Button>();
		// The share button is only looked up on these platforms. Every later use of _share_btn is
		// guarded by the same platform test, so it stays null elsewhere.
		if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.common)
		{
			this._share_btn = this.m_tran.Find("player_canvas/share_btn").GetComponent<Button>();
		}
        this._rule_txt = this.m_tran.Find("rule_txt").GetComponent<Text>();
		// The rule label comes from the last room's rule config line. If the rule has no config
		// line, the label keeps its prefab text.
		ConfigGameRuleLine line = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.LastRoomInfo.rule);
		if (line != null)
		{
			this._rule_txt.text = line.Mode_Name;
		}

		_weapon_canvas = m_tran.Find("weapon_canvas").gameObject;
		// The weapon grid shows rows of [itemId, exp] pairs. autoSelectFirst is off so that
		// showing the list does not select a row.
		_weapon_list = _weapon_canvas.transform.Find("weapon_list/content").gameObject.AddComponent<DataGrid>();
		_weapon_list.SetItemRender(ResourceManager.LoadUIRef("UI/Battle/SettleWeaponItemRender"), typeof(SettleWeaponItemRender));
		_weapon_list.autoSelectFirst = false;

		{
			Transform t = null;
			t = m_tran.Find("weapon_canvas/Image/txtCost");
			if (t != null)
				m_txtFixAllCost = t.GetComponent<Text>();

			t = m_tran.Find("weapon_canvas/Image/btnFixAll");
			if (t != null)
				m_btnFixAll = t.GetComponent<Button>();
		}

		// Shared static limits on the honor points a row can show as gained or lost, read from the
		// misc config keys.
		SettlePlayerItemRender.MaxAdd = ConfigManager.GetConfig<ConfigMisc>().GetLine("win_game_honor2add_min").ValueInt;
		SettlePlayerItemRender.MaxSub = ConfigManager.GetConfig<ConfigMisc>().GetLine("lost_game_honor2del_max").ValueInt;

		//多人强制战局没有积分和结算奖励
		if (RoomModel.LastRoomInfo.rule.StartsWith("eradicate") || RoomModel.LastRoomInfo.rule.StartsWith("challenge")
			|| RoomModel.LastRoomInfo.rule.StartsWith("survival") || RoomModel.LastRoomInfo.rule.StartsWith("defend")
			|| RoomModel.LastRoomInfo.rule.StartsWith("sur_snipe") || RoomModel.LastRoomInfo.rule.StartsWith("world_boss") 
			|| RoomModel.LastRoomInfo.rule.StartsWith("boss4newer"))
		{
			// World-boss rules use a second player canvas layout. Whichever canvas is not chosen
			// is disabled so that only one is visible.
			if (RoomModel.LastRoomInfo.rule.StartsWith("world_boss") || RoomModel.LastRoomInfo.rule.StartsWith("boss4newer"))
			{
				_player_canvas = m_tran.Find("player_canvas2").gameObject;
				m_tran.Find("player_canvas").gameObject.SetActive(false);
			}
			else
			{
				_player_canvas = m_tran.Find("player_canvas").gameObject;
				m_tran.Find("player_canvas2").gameObject.SetActive(false);
			}
			//m_playersettle为null，
			_player_list = new SettlePlayerItemRender[MaxPlayerCount];
			for (int i = 0; i < _player_list.Length; ++i)
			{
				_player_list[i] = _player_canvas.transform.Find("group/player_item_" + i)
					.gameObject.AddComponent<SettlePlayerItemRender>();
				UGUIClickHandler.Get(_player_list[i].gameObject).onPointerClick += ClickLookFor;
			}
		}
		else
		{
			// Scrolling layout: a looping DataGrid of player rows plus a separate camp-icon grid.
			// Update keeps the two at the same vertical scroll position.
			_player_canvas = m_tran.Find("player_canvas").gameObject;

			//用于显示对方和我方胜负
			m_camps = _player_canvas.transform.Find("campico/content").gameObject.AddComponent<DataGrid>();
			m_gout = _player_canvas.transform.Find("campico/content").GetComponent<GridLayoutGroup>();

			_camp1_result_txt = _player_canvas.transform.Find("campico/content/camp_ico_1/camp1_result_txt").GetComponent<Text>();
			_camp2_result_txt = _player_canvas.transform.Find("campico/content/camp_ico_2/camp2_result_txt").GetComponent<Text>();
			//“微”玩家游戏统计列表
			m_playersettle = _player_canvas.transform.Find("playerData/content").gameObject.AddComponent<DataGrid>();
			m_playersettle.useLoopItems=true;
			m_playersettle.SetItemRender(_player_canvas.transform.Find("playerData/content/ItemPlayerSettle").gameObject, typeof(SettlePlayerItemRender));
			// Selecting a row calls LookOverPlayer with the row's SDSettlePlayer.
			m_playersettle.onItemSelected = LookOverPlayer;
            m_playersettle.autoSelectFirst = false;
		}

		// Both layouts must contain camp_ico_0 and title/score_lbl, because these lookups run
		// after either branch.
		this._camp0_img = _player_canvas.transform.Find("camp_ico_0").GetComponent<Image>();
		this._score_lbl = _player_canvas.transform.Find("title/score_lbl").GetComponent<Text>();
	


		//------------------
		this._popup_canvas = this.m_tran.Find("popup_canvas").gameObject;
		this._reward_group = this._popup_canvas.transform.Find("items").GetComponent<CanvasGroup>();
		this._reward_list = new Transform[7];
		// Gives the popup canvas its own sorting renderer. OnShow calls RebuildAll when the popup
		// opens so that its effects draw in the right order.
		_popup_canvas.AddComponent<SortingOrderRenderer>();
		for (int i = 0; i < _reward_list.Length; i++)
		{
			this._reward_list[i] = this._popup_canvas.transform.Find("items/reward_item_" + i);
		}

		this.m_addictionInfo = this.m_tran.Find("info_canvas/addictionInfo").GetComponent<Text>();
	}
    //----------------------
    // Init
    //----------------------
    override public void InitEvent()
    {
        // Both next_btn and the popup's HitArea go to onSubViewHandler, so clicking anywhere on
        // the popup advances the same state machine.
        UGUIClickHandler.Get(this._double_btn.gameObject).onPointerClick += this.onDoubleBtnClick;
		if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.common)
		{
			UGUIClickHandler.Get(this._share_btn.gameObject).onPointerClick += this.onSubShareView;
		}
        UGUIClickHandler.Get(this.m_tran.Find("next_btn")).onPointerClick += this.onSubViewHandler;
        UGUIClickHandler.Get(this._popup_canvas.transform.Find("HitArea")).onPointerClick += this.onSubViewHandler;

		// The repair handler is only wired when the repair button exists in the prefab.
		if (this.m_btnFixAll != null)
		{
			UGUIClickHandler.Get(m_btnFixAll.gameObject).onPointerClick += this.OnbtnFixClick;
		}
    }

	/// <summary>
	/// 角色查看信息
	/// </summary>
	/// <param name="render"></param>
	public void LookOverPlayer(object render)
	{
		// Rows that are empty or not SDSettlePlayer are ignored. A profile is requested only for a
		// positive uid that is not the local player, so clicking yourself or a bot does nothing.
		SDSettlePlayer data = render as SDSettlePlayer;
		if (data == null) return;
		if (data.uid > 0 && data.uid != PlayerSystem.roleId)
		{
			PlayerFriendData.ViewPlayer(data.uid);
		}
	}
	/// <summary>
	/// 角色查看信息显示
	/// </summary>
	/// <param name="data"></param>
	private void Toc_player_view_player(toc_player_view_player data)
	{
		// Opens the player-info panel with the received profile only if it is not already open, so
		// repeated replies do not stack.
		if(!UIManager.IsOpen<PanelMainPlayerInfo>())
		{
			UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat,0.75f);
		}
	}

	/// <summary>
	/// 点击玩家条目查看玩家信息
	/// </summary>
	/// <param name="target"></param>
	/// <param name="eventData"></param>
	public void ClickLookFor(GameObject target, PointerEventData eventData)
	{
		// Same rule as LookOverPlayer, but for the fixed-slot renderers: empty slots and the local
		// player are skipped.
		SettlePlayerItemRender render = target.GetComponent<SettlePlayerItemRender>();
		if (render == null) return;
		if (render._data == null) return;
		long uid = render._data.uid;
		if (uid > 0 && uid != PlayerSystem.roleId)
		{
			PlayerFriendData.ViewPlayer(render._data.uid);
		}
	}

	/// <summary>
	///  修理所有武器的按钮事件
	/// </summary>
	/// <param name="target"></param>
	/// <param name="eventData"></param>
	void OnbtnFixClick(GameObject target, PointerEventData eventData)
	{
		// Sums the repair price over the listed weapons whose durability is below 200. Each one
		// costs (200 - durability) × RepairPrice; for example, durability 150 at price 3 costs
		// 150. The uids go into one batch repair request.
		int totalcost = 0;
		List<int> uidList = new List<int>();

		// Each grid entry is [itemId, exp]. The repair uses the depot item and weapon config for
		// that item id, and entries missing either one are skipped.
		int[][] dataList = (int[][])_weapon_list.Data;
		for (int i = 0; i < dataList.Length; i++)
		{
			p_item item = ItemDataManager.GetDepotItem(dataList[i][0]);
			ConfigItemWeaponLine cfg = ItemDataManager.GetItemWeapon(dataList[i][0]);
			if (item != null && cfg != null && item.durability < 200)
			{
				// RepairPrice is a per-language config string parsed as an integer, so a value
				// that is not numeric throws here.
				int price = int.Parse(Util.GetCfgStrByLang(cfg.RepairPrice));
				totalcost += (200 - item.durability) * price;
				uidList.Add(item.uid);
			}
		}

		// If nothing is below the threshold, a tip is shown and no request is sent. Otherwise the
		// confirmation dialog sends the request only when the player confirms.
		if (uidList.Count == 0)
		{
			TipsManager.Instance.showTips("Правка не требуется");
		}
		else
		{
			UIManager.ShowTipPanel(string.Format("Потратить  {0}{1}, чтобы починить все оружие?\n<color=#00EAFF>(Ремонт восстановит стойкость)</color>", totalcost, "Монет"), delegate
			{
				NetLayer.Send(new tos_player_repair_weapons()
				{
					weapon_uids = uidList.ToArray()
				});
			});
		}
	}
	/// <summary>
	/// “获得双倍荣誉勋章”按钮
	/// </summary>
    private void onDoubleBtnClick(GameObject target, PointerEventData eventData)
    {
        // The diamond check is made on the client first. Only the request is sent here; the reward
        // change arrives later in Toc_player_double_game_reward.
        if (PlayerSystem.roleData.diamond >= Singleton<PlayerBattleModel>.Instance.double_cost)
        {
            Singleton<PlayerBattleModel>.Instance.TosDoubleGameReward();
        }
        else
        {
			TipsManager.Instance.showTips("Мало алмазов");
        }
    }


	/// <summary>
	/// 下一步按钮组件监听
	/// </summary>
    private void onSubViewHandler(GameObject target, PointerEventData eventData)
    {
		// The stage is chosen by which canvas is active, checked in order: popup, then scoreboard,
		// then weapon list.
		if (_popup_canvas.activeSelf)
		{
			// Clicks are ignored for two seconds after the popup opens, as set by _unlock_time in
			// OnShow.
			if (Time.realtimeSinceStartup < _unlock_time)
				return;

            _popup_canvas.SetActive(false);
			this._player_canvas.SetActive(true);
			this._weapon_canvas.SetActive(false);
			// Starting the fill clock here begins the experience bar animation as soon as the
			// scoreboard appears after the popup.
			this._exp_fill_start_time = Time.realtimeSinceStartup;
            // The squad-contribution tip shows x3 for levels up to 15 and x1 above that, but only
            // outside stage scenes and only when the player has joined a squad.
            if (scene_type != "stage" && scene_subtype != "stage" && CorpsDataManager.IsJoinCorps())
            {
                if (PlayerSystem.roleData.level <= 15)
                {
					TipsManager.Instance.showTips("Получено: взнос отряда х3");
                }
                else
                {
					TipsManager.Instance.showTips("Получено: взнос отряда х1");
                }
            }

			// Mentor points are shown at most once per value, because the count goes back to the
			// -1 sentinel.
			if (masterGradePoint > 0)
			{
				TipsManager.Instance.showTips("Получено: очки ментора х" + masterGradePoint);
				masterGradePoint = -1;
			}
		}
        else if (_player_canvas.activeSelf)
        {
			// The weapon stage is offered only when the reward carries both weapon lists.
			// Otherwise the scoreboard is the last stage.
			if (reward_data != null && reward_data.weapon_exp_reward != null && reward_data.weapon_durability_reduce != null)
			{
				//合并武器性数据
				List<int[]> dataList = new List<int[]>();
				// Builds the weapon rows: first every weapon that gained exp, then each weapon
				// that lost durability and is not already listed, added with 0 exp. For example,
				// exp rows [[101,50]] and durability losses for items 101 and 102 give
				// [[101,50],[102,0]].
				dataList.AddRange(reward_data.weapon_exp_reward);
				//追加损坏了并且未获得经验的武器信息
				for (int i = 0; i < reward_data.weapon_durability_reduce.Length; i++)
				{
					// The durability list holds item uids, so each one is resolved to its item id
					// through the depot before the comparison with the exp rows, which are keyed
					// by item id.
					int itemID = ItemDataManager.GetDepotItemByUid(reward_data.weapon_durability_reduce[i]).item_id;

					bool have = false;
					for (int j = 0; j < reward_data.weapon_exp_reward.Length; j++)
					{
						if (itemID == reward_data.weapon_exp_reward[j][0])
						{
							have = true;
							break;
						}
					}

					if (have == false)
						dataList.Add(new int[2] { itemID, 0 });
				}
				//-----------

				if (dataList.Count == 0)
				{
					// Two empty lists end the flow here, just as if there were no weapon data.
					this.HidePanel();
					if ((Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk) && PanelOldSettle.isMVPOrACE)
					{
						SdkManager.appNSLog("isMVPOrACE1:" + PanelOldSettle.isMVPOrACE);

						if (SdkManager.isGoComment())
						{
							SdkManager.m_logFrom = 0;
							SdkManager.getStarComment();
						}
						PanelOldSettle.isMVPOrACE = false;
					}
				}
				else
				{
					// Switches to the weapon stage. The next click lands in the _weapon_canvas
					// branch and hides the panel.
					_popup_canvas.SetActive(false);
					_player_canvas.SetActive(false);
					_weapon_canvas.SetActive(true);
					_weapon_list.Data = dataList.ToArray();

					UpdateAllFixCost();
				}
            }
			else
			{
			    // On these platforms, an MVP or ace finish may trigger the store rating prompt
			    // once, depending on isGoComment, before the flag is cleared.
			    this.HidePanel();

                //应用审核要求 功德弹框
	            if ((Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk) && PanelOldSettle.isMVPOrACE)
				{
					SdkManager.appNSLog("isMVPOrACE2:" + PanelOldSettle.isMVPOrACE);

	                if (SdkManager.isGoComment())
	                {
	                    SdkManager.m_logFrom = 0;
	                    SdkManager.getStarComment();
	                }
	                PanelOldSettle.isMVPOrACE = false;
	            }
			}
        }
        else if (_weapon_canvas.activeSelf)
        {
            // Final stage: hides the panel, with the same one-time rating prompt check.
            this.HidePanel();
			if (Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk)
			{
				if (PanelOldSettle.isMVPOrACE)
				{
					SdkManager.appNSLog("isMVPOrACE3:" + PanelOldSettle.isMVPOrACE);

					if (SdkManager.isGoComment())
					{
						SdkManager.m_logFrom = 0;
						SdkManager.getStarComment();
					}
					PanelOldSettle.isMVPOrACE = false;
				}
			}
           
        }
    }
	/// <summary>
	/// "分享"按钮
	/// </summary>
	private void onSubShareView(GameObject target, PointerEventData eventData)
	{
        UIManager.PopPanel<PanelWeixinShare>(new object[] { gameRule }, false, null, LayerType.POP, 0.75f);
	}
	/// <summary>
	/// 更新全部装备的修复花销
	/// </summary>
	private void UpdateAllFixCost()
	{
		int totalcost = 0;

		// Unlike the repair handler, this sums every listed weapon without the durability test,
		// using the same (200 - durability) × price formula.
		int[][] dataList = (int[][])_weapon_list.Data;
		for (int i = 0; i < dataList.Length; i++)
		{
			p_item item = ItemDataManager.GetDepotItem(dataList[i][0]);
			ConfigItemWeaponLine cfg = ItemDataManager.GetItemWeapon(dataList[i][0]);
			if (item != null && cfg != null)
			{
				int price = int.Parse(Util.GetCfgStrByLang(cfg.RepairPrice));
				totalcost += (200 - item.durability) * price;
			}
		}
		// Assumes the cost text exists. It is only looked up if present in Init.
		m_txtFixAllCost.text = totalcost.ToString();
	}

	public override void OnShow()
    {
		// No settlement data means no result arrived, or the data was already cleared by OnHide.
		// In that case the panel closes immediately.
		isShowSerttle = true;
        m_panelStartTime = Time.realtimeSinceStartup;
		if (settle_data == null)
		{
            m_bMandatoryQuit = !WorldManager.singleton.isViewBattleModel;

			this.HidePanel();
			return;
		}

        // Puts the background panel at the root and clears its image with setupBG(null) before the
        // settlement content is laid out.
        UIManager.PopRootPanel<PanelBackground>();
        PanelBackground panel = UIManager.GetPanel<PanelBackground>();
        if (panel != null)
            panel.setupBG(null);
			
		// An empty player array is replaced by a single row for the local player in camp 1, so
		// that updateData can read settle_data[0] and the last entry.
		if (settle_data == null || settle_data.Length == 0)
		{
			settle_data = new SDSettlePlayer[] {new SDSettlePlayer(){
				uid = PlayerSystem.roleId, name = PlayerSystem.roleData.name, level = PlayerSystem.roleData.level,
				camp = 1, icon = PlayerSystem.roleData.icon
			}};
		}

		// The popup stage appears only when the reward has at least one item. Otherwise the screen
		// opens straight on the scoreboard.
		this._popup_canvas.SetActive(reward_data != null && reward_data.item_reward != null && reward_data.item_reward.Length > 0);
		this._player_canvas.SetActive(true);
		this._weapon_canvas.SetActive(false);

		updateData();

		//启用奖励界面的时候，将玩家继续
		this._unlock_time = 0f;

		// With the popup open, clicks unlock after 2 seconds, and Update fades the reward items in
		// from 1 second. The experience bar waits until the popup is dismissed.
		if (_popup_canvas.activeSelf)
		{
			SortingOrderRenderer.RebuildAll();
			this._unlock_time = Time.realtimeSinceStartup + 2;
			if (_gongxi_effect == null)
			{
				this._gongxi_effect = UIEffect.ShowEffect(this._popup_canvas.transform, "UI_gongxinihuode", new Vector2(30, 80));
			}
			AudioManager.PlayUISound("battleReward");

			this._reward_group.alpha = 0;
		}
		else
		{
			// Without a popup, the experience bar starts filling right away.
			this._exp_fill_start_time = Time.realtimeSinceStartup;
		}

		// The double-reward effect is created once and reused. The button is reset to its normal,
		// clickable look, because a previous doubling turns it gray and disables it.
		if (_double_effect == null)
        {
            _double_effect = UIEffect.ShowEffect(this._double_btn.transform, "UI_jianglifanbei_1", false);
        }
        Util.SetNormalShader(this._double_btn);
        this._double_btn.enabled = true;
		// Any reduced reward state shows a notice: the Half state shows the halved-income text,
		// and every other reduced state shows the zero-income text.
		if (AntiAddictionManager.Instance.rewardState != RewardState.Normal)
		{
			m_addictionInfo.gameObject.SetActive(true);
			if (AntiAddictionManager.Instance.rewardState == RewardState.Half)
			{
				m_addictionInfo.text = "Доход уменьшен в 2 раза";
			}
			else
			{
				m_addictionInfo.text = "Базовый доход боя равен 0";
			}
		}
		else
		{
			m_addictionInfo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds everything shown from the static fields. It sorts the players, places them into
	/// rows, works out win or lose, sets the labels, and, when a reward exists, fills the
	/// experience bar values and the item slots. It runs from OnShow and again from Update whenever
	/// a handler has set data_updated.
	/// </summary>
	protected virtual void updateData()
	{
		//按阵营重新排序。
		//阵营相同的则按个人的杀人数排序，个人杀人相同的再按照个人得分排序。
		if (scene_type == "worldboss")
		{
			//世界BOOS,按阵营排序，按得分和击杀排序。使用三重排序
			Array.Sort(settle_data, delegate (SDSettlePlayer a, SDSettlePlayer b)
			{
				// World boss order: camp ascending, then score descending, then kills descending.
				// Other modes compare kills before score.
				int result = a.camp - b.camp;
				if (result == 0)
				{
					result = b.score - a.score;
				}
				if(result==0)
				{
					result = b.kill - a.kill;
				}
				return result;
			});
		}
		else
		{
			Array.Sort(settle_data, delegate (SDSettlePlayer a, SDSettlePlayer b)
			{
				int result = a.camp - b.camp;
				if (result == 0)
				{
					result = b.kill - a.kill;
				}
				if (result == 0)
				{
					result = b.score - a.score;
				}
				return result;
			});
		}

		//设计的是从settle_data里选出每个阵营的前若干名玩家显示到结算界面上。
		int	n = 0;
		// After the sort, the first row holds the lowest camp and the last row the highest. These
		// two values stand for the two sides.
		int	camp1 = settle_data[0].camp;
		int	camp2 = settle_data[settle_data.Length - 1].camp;
		self_data = null;

		//特殊的战局，强制战局。
		string rule = RoomModel.LastRoomInfo!=null?RoomModel.LastRoomInfo.rule:null;
		// The first num slots are reserved for the first camp; half the room size when the room is
		// larger than MaxPlayerCount, otherwise 5. For example, a room of 16 gives 8.
		var num = RoomModel.LastRoomInfo != null && RoomModel.LastRoomInfo.max_player > MaxPlayerCount ? RoomModel.LastRoomInfo.max_player / 2 : 5;
		//这是特殊的战局。需要其他处理。
		if (RoomModel.ChannelType == ChannelTypeEnum.survival || RoomModel.ChannelType == ChannelTypeEnum.defend || RoomModel.ChannelType == ChannelTypeEnum.worldboss
			|| RoomModel.ChannelType == ChannelTypeEnum.stage_survival)
		{
			// Fixed-slot placement: slots below num take only camp1 players, and from slot num
			// onward the remaining players fill in order. For example, with 3 camp1 and 4 camp2
			// players and num 5, slots 0 to 2 are camp1, slots 3 and 4 are empty, slots 5 to 8 are
			// camp2, and slot 9 is empty.
			for (int i = 0; i < _player_list.Length; ++i)
			{
				SettlePlayerItemRender item = _player_list[i];
				if (n < settle_data.Length)
				{
					if (camp1 == settle_data[n].camp || i>=num)
					{
						item.SetData(settle_data[n]);
						if (settle_data[n].uid == PlayerSystem.roleId)
						{
							self_data = settle_data[n];
							self_share = self_data;
							// This is the only place self_rank and self_share are set.
							self_rank = i + 1;
						}
						++n;
						continue;
					}
				}
				item.SetData(null);
			}
		}
		else
		{
			// The row array has max_player entries for large rooms, otherwise MaxPlayerCount
			// entries. The camp column's cell grows by 24 per player, or uses 240 for the default
			// size.
			SDSettlePlayer[] dataprojss=null;
			//如果最大玩家数量超过10
			if (RoomModel.LastRoomInfo != null && RoomModel.LastRoomInfo.max_player > MaxPlayerCount)
			{
				dataprojss = new SDSettlePlayer[RoomModel.LastRoomInfo.max_player];
				//战斗，计分
				m_gout.cellSize = new Vector2(m_gout.cellSize.x, 24 * RoomModel.LastRoomInfo.max_player);
			}
			else
			{
				dataprojss = new SDSettlePlayer[MaxPlayerCount];
				m_gout.cellSize = new Vector2(m_gout.cellSize.x, 240);
			}
			
			// Modes without opposing sides list every player in sorted order with no reserved
			// camp1 block. Slots past the last player are null.
			if (rule == "hide" || rule == "zombie" || rule == "zombie_hero" || rule == "zombie_ultimate"||rule== "king_solo" || rule== "solo")
			{
				//双方不对战的特效
				for (int i = 0; i < dataprojss.Length; ++i)
				{
					if (n < settle_data.Length)
					{
						dataprojss[i] = settle_data[n];
						if (settle_data[n].uid == PlayerSystem.roleId)
						{
							self_data = settle_data[n];
						}
						++n;
					}
					else
					{
						dataprojss[i] =null;
					}
				}
				m_playersettle.Data = dataprojss;
			}
			else
			{
				// Same camp1-first placement as the fixed-slot branch, written into the grid's
				// data array instead.
				for (int i = 0; i < dataprojss.Length; ++i)
				{
					if (n < settle_data.Length)
					{
						if (camp1 == settle_data[n].camp || i >= num)
						{
							dataprojss[i] = settle_data[n];
							if (settle_data[n].uid == PlayerSystem.roleId)
							{
								self_data = settle_data[n];
							}
							++n;
							continue;
						}
					}
					dataprojss[i] =null;
				}
				m_playersettle.Data = dataprojss;
			}

			
		}
		//win 表示上一场战局中自己是否赢了。
		bool win = self_data != null && (self_data.camp == win_camp || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1));
		//--------------------------------
		if (rule == "eradicate" || rule=="eradicate2" || rule == "challenge" || rule == "challenge2" || rule == "survival" || rule == "defend" || rule == "defend0" || rule == "defend2" || rule == "sur_snipe" || rule == "world_boss" || rule=="boss4newer")
		{
			this._camp0_img.gameObject.SetActive(true);
		}
		else if(rule == "hide" || rule == "zombie" || rule == "zombie_hero" || rule == "zombie_ultimate" || rule == "king_solo" || rule == "solo")
		{
			this._camp0_img.gameObject.SetActive(true);
			this.m_gout.gameObject.SetActive(false);
			// These modes always count as a win for the result image and the share button.
			win = true;
		}
		else
		{
			this._camp0_img.gameObject.SetActive(false);
			this.m_gout.gameObject.SetActive(true);
			// Each camp label reads as a win when that camp is the winner, or when the match was a
			// draw (win_camp 0) under a rule that counts a draw as a win. In that case both labels
			// show a win.
			this._camp1_result_txt.text = win_camp == camp1 || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1) ? "Победа" : "Поражение";
			this._camp2_result_txt.text = win_camp == camp2 || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1) ? "Победа" : "Поражение";
		}
		//--------------------------------
		if(win &&GlobalConfig.serverValue.weixinShare_open)
		{
			if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.common)
			{
				this._share_btn.gameObject.TrySetActive(true);
			}
		}
		else
		{
			// _share_btn is only looked up on iOS and common, so it is only hidden there.
			if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.common)
				this._share_btn.gameObject.TrySetActive(false);
		}
		//更新胜负结果图片
		ExtendFuncHelper.SetSprite(this._result_img, ResourceManager.LoadSprite("Settle", win ? "win_ico" : "lose_ico"));
		// The result image is resized to the native size of whichever sprite was chosen.
		this._result_img.SetNativeSize();

		//--------------------------------
		//积分界面文字修改
		if (scene_type == "match")
		{
			this._score_lbl.text = "Общ.рейт.";
		}
		else if (scene_type == "survival" || scene_type == "worldboss")
		{
			this._score_lbl.text = "Спасен";
		}
		else
		{
			this._score_lbl.text = "Балл";
		}

		// The hide tag overrides the scene-based label, which matches the result handler putting
		// like counts into score for that mode.
		if (WorldManager.singleton.CheckGameTags("hide"))
		{
			this._score_lbl.text = "Лайк";
		}
		
		//--------------------------------
		if (reward_data == null)
		{
			// Without reward data, the resource bar, the texts and the item slots keep their
			// previous contents.
			return;
        }
		
		//--------------------------------
		//更新右侧资源条
        ConfigRoleLevelLine lvline = self_data != null ? ConfigManager.GetConfig<ConfigRoleLevel>().GetLine(PlayerSystem.roleData.level + 1) : null;
        // The target fill is current exp over the next level's NeedExp. The start fill subtracts
        // this match's exp. For example, exp 300, reward 100 and NeedExp 1000 go from 0.2 to 0.3.
        // With no next level, or no self row, both are 1.
        _exp_fill_new_value = lvline != null ? ((float)PlayerSystem.roleData.exp / lvline.NeedExp) : 1;
		// When the reward is at least the current exp, the bar starts from empty.
		if (PlayerSystem.roleData.exp <= reward_data.exp)
		{
			this._exp_old.fillAmount = 0;
		}
		else
		{
            this._exp_old.fillAmount = lvline != null ? ((float)(PlayerSystem.roleData.exp - reward_data.exp) / lvline.NeedExp) : 1;
		}
		// The new-exp bar starts level with the old one. Update then grows it toward the target.
		this._exp_new.fillAmount = this._exp_old.fillAmount;

		this._lvl_txt.text = string.Format("{0} ур", PlayerSystem.roleData.level);
		this._exp_txt.text = "+" + reward_data.exp;
		this._gold_txt.text = reward_data.coin.ToString();
		this._honour_txt.text = reward_data.medal.ToString();
        // A double cost of 0 shows the free label instead of a number.
        this._double_btn.transform.Find("Text").GetComponent<Text>().text = Singleton<PlayerBattleModel>.Instance.double_cost == 0 ? "Беспл." : Singleton<PlayerBattleModel>.Instance.double_cost.ToString();
		//--------------------------------
		//更新左侧物品条
		for (int i = 0; i < _reward_list.Length; i++)
		{
			Transform item = this._reward_list[i];
			// Each item slot takes its icon, name, count and rarity background from the item
			// config. An item id with no config line throws here.
			if (i < reward_data.item_reward.Length)
			{
				item.gameObject.SetActive(true);

				Image img = item.Find("Image").GetComponent<Image>();
				Text name_txt = item.Find("Name").GetComponent<Text>();
				Text num_txt = item.Find("Num").GetComponent<Text>();
				ConfigItemLine config = ItemDataManager.GetItem(reward_data.item_reward[i].ID);

				ExtendFuncHelper.SetSprite(img, ResourceManager.LoadIcon(config.Icon));
				img.SetNativeSize();

				name_txt.text = config.DispName;
				num_txt.text = "x" + reward_data.item_reward[i].cnt;

				int rare = config.RareType;
				ExtendFuncHelper.SetSprite(item.GetComponent<Image>(), ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(rare)));
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
    }

    /// <summary>
    /// Clearing settle_data and reward_data means the next OnShow closes at once unless a new
    /// result has arrived. The effects are destroyed here because OnShow recreates them when they
    /// are null.
    /// </summary>
    public override void OnHide()
    {
		settle_data = null;
		reward_data = null;

        if (_double_effect != null)
        {
            _double_effect.Destroy();
            _double_effect = null;
        }
        if (_gongxi_effect != null)
        {
            _gongxi_effect.Destroy();
            _gongxi_effect = null;
        }
		// Signals other listeners that the settlement screen has finished.
		GameDispatcher.Dispatch("ui_settle_end");
		isShowSerttle = false;
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
		isShowSerttle = false;

		// Only destroying the panel drops the result kept for sharing; hiding keeps it.
		game_result = null;
    }

    /// <summary>
    /// Drives the timed visuals every frame: the scroll sync, the reward fade-in, the experience
    /// bar interpolation and a delayed level-up popup. It then applies any data changes that
    /// handlers have flagged.
    /// </summary>
    public override void Update()
    {
		//更新队伍的滚动条
		if(m_camps!=null)
		{
			// Scrolling the player list also scrolls the camp icon column by the same amount.
			m_camps.verticalPos = m_playersettle.verticalPos;
		}

		// The fade runs only while an unlock time is pending. At 2 alpha per second it takes about
		// half a second, starting one second after the popup opens.
		if (this._reward_group.alpha < 1 && this._unlock_time > 0 && Time.realtimeSinceStartup >= (this._unlock_time - 1))
		{
			this._reward_group.alpha += Time.deltaTime * 2;
		}

		// While the start time is float.MaxValue the timer is hugely negative, so the bar stays at
		// its old value until a stage starts the animation.
		float timer = Time.realtimeSinceStartup - this._exp_fill_start_time;
		if (timer >= EXP_FILL_TIME)
        {
            this._exp_new.fillAmount = _exp_fill_new_value;
        }
        else if (timer <= 0)
		{
			this._exp_new.fillAmount = this._exp_old.fillAmount;
		}
		else
		{
			// Linear fill over EXP_FILL_TIME. With old 0.2, target 0.3 and 0.25 s elapsed, the bar
			// is at 0.25.
			this._exp_new.fillAmount = this._exp_old.fillAmount + (_exp_fill_new_value - this._exp_old.fillAmount) * timer / EXP_FILL_TIME;
		}
        // A pending level-up popup appears 0.75 s into the fill. The pending value is zeroed
        // first, so the popup opens only once.
        if (timer >= 0.75 && PlayerSystem.delay_levelup_effect_value > 0)
        {
            int exp = PlayerSystem.delay_levelup_effect_value;
            PlayerSystem.delay_levelup_effect_value = 0;
            UIManager.PopPanel<PanelRoleLevelup>(new object[] { exp, PlayerSystem.roleData.level }, false, null, LayerType.POP, 0.75f);
        }

        // Handlers only set the flag, and the rebuild happens here on the next frame. Clearing the
        // flag before updateData lets a handler that runs during the rebuild flag another one.
        if (!PanelOldSettle.data_updated)
            return;

        PanelOldSettle.data_updated = false;
        this.updateData();
    }

	/// <summary>
	/// 修武
	/// </summary>
	/// <param name="data"></param>
	internal void Toc_player_repair_weapons(toc_player_repair_weapons data)
	{
		// Assigns the grid's current data array back to Data so that any refresh the setter
		// performs runs against the repaired durabilities. The cost total is then recalculated.
		_weapon_list.Data = _weapon_list.Data;
		UpdateAllFixCost();
		TipsManager.Instance.showTips("Починено");
		AudioManager.PlayUISound("levelUp");
	}

	#region 协议通知处理
	//-------------------------------------
	//下面是处理协议通知的代码
	//私有静态命名的通知数据缓存变量
	private static bool data_updated = false;
	/// <summary>
	/// 置顶处理“结算面板显示”的协议模块。
	/// 注意：处理的时候包变量置静态。
	/// </summary>
	/// <param name="proto"></param>
	private static void Toc_fight_game_result(toc_fight_game_result proto)
    {
		// The handler is static, so it works only through the static fields, which OnShow and
		// Update read later. The full packet is kept for sharing only on the platforms that have a
		// share button.
		isShowSerttle = true;
		if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.common)
		{
			game_result = proto;
		}

		gameRule = proto.scene_type;
        #region 新数据处理
        toc_fight_game_result _data = proto;
        // The per-side honor sums are reset before the loop adds to them, so values from an
        // earlier match do not carry over.
        PanelOldSettle.avg_honor_1 = 0;
		PanelOldSettle.avg_honor_2 = 0;
		PanelOldSettle.win_camp = _data.win_camp;
		PanelOldSettle.scene_type = _data.scene_type;
		PanelOldSettle.scene_subtype = _data.scene_subtype;
		PanelOldSettle.abnormal_finish = _data.abnormal_finish;
		PanelOldSettle.game_round = _data.game_round;
		PanelOldSettle.game_time = _data.game_time;

		// The packet's own player array is sorted in place by kills, descending. The king_solo
		// split below depends on this order.
		p_result_player[] data = _data.players;
		// 将玩家按杀人排序
		Array.Sort(data, delegate (p_result_player a, p_result_player b)
        {
            return b.kill - a.kill;
        });

		// The MVP and ace fields are actor ids, compared against each player's actor_id to set the
		// row flags.
		int mvp = _data.mvp;
		int gold = _data.gold_ace;
		int silver = _data.silver_ace;

        int c_cnt = 0;
        int c_cnt2 = 0;
		List<SDSettlePlayer> datalist = new List<SDSettlePlayer>();
		for (int i = 0; i < data.Length; i++)
		{
			//避免0号机器人干扰
			if (WorldManager.singleton.isSurvivalTypeModeOpen && data[i].player_id <= 0)
				continue;

			// Each packet player is converted into a row. avg_type puts camp 2 on side 2 and every
			// other camp on side 1, and is_win compares the camp with win_camp.
			int tt = data[i].actor_id;
			var cc = new SDSettlePlayer()
			{
				uid = data[i].player_id,
				name = data[i].name,
				camp = data[i].camp,
				level = data[i].level,
				honor = data[i].honor,
				kill = data[i].kill,
				death = data[i].death,
				spy_cnt = data[i].spy_cnt,
				spy_win = data[i].spy_win,

				score = data[i].score,
				icon = data[i].icon,
				rank_score = data[i].honor2add,
				mvp = tt == mvp,
				gold_ace = tt == gold,
				silver_ace = tt == silver,
				game_time = data[i].game_time,
				rescue_times = data[i].rescue_times,
				revive_times = data[i].revive_times,
				avg_type = data[i].camp == 2 ? 2 : 1,
				is_win = data[i].camp == win_camp,
				mType = (MemberManager.MEMBER_TYPE)data[i].vip_level,
				area = data[i].area
			};

			// Marks the local player as MVP or ace for the later rating prompt. This applies only
			// on the listed platforms, in pvp scenes, at level 5 or above.
			if (Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidEn || SdkManager.isAndroidRu || SdkManager.isAndroidHk)
			{
				if (data[i].player_id == PlayerSystem.roleId && _data.scene_type.Equals("pvp") && PlayerSystem.roleData.level >= 5)
				{
					if (mvp == tt || gold == tt || silver == tt)
					{
                        PanelOldSettle.isMVPOrACE = true;
					}
				}
			}

            // In hide mode the shown score is the like count. In king_solo the kill-sorted upper
            // half is treated as side 1 and as winners. For example, 5 players give a cutoff of 2
            // (integer division), so indices 0 and 1 win.
            if (WorldManager.singleton.CheckGameTags("hide"))
			{
				cc.score = data[i].praised_cnt;
			}
			else if (WorldManager.singleton.CheckGameTags("king_solo"))
			{
				int temp = Mathf.FloorToInt(data.Length / 2);
				cc.avg_type = i >= temp ? 2 : 1;
				cc.is_win = i < temp;
			}

			// Adds each row's honor to its side's total and count, so that both averages can be
			// computed after the loop.
			if (cc.avg_type == 2)
			{
				avg_honor_2 += cc.honor;
				c_cnt2++;
			}
			else
			{
				avg_honor_1 += cc.honor;
				c_cnt++;
			}
			datalist.Add(cc);
		}

		// Averages are rounded up: honors 10 and 11 give 21/2 = 10.5, which becomes 11. A side
		// with no players keeps 0.
		if (c_cnt > 0)
			avg_honor_1 = (int)Mathf.Ceil(avg_honor_1 / (float)c_cnt);
		if (c_cnt2 > 0)
			avg_honor_2 = (int)Mathf.Ceil(avg_honor_2 / (float)c_cnt2);

		settle_data = datalist.ToArray();
        #endregion
		// Flags the new data so that an open panel rebuilds on its next Update.
		data_updated = true;

		NetLayer.PortoCount2File();
    }







	/// <summary>
	/// 置顶共用模块，处理本局奖励数据
	/// </summary>
	/// <param name="proto"></param>
	private static void Toc_player_game_reward(toc_player_game_reward proto)
    {
        // Stores the reward packet as is. updateData reads its exp, coin, medal and items and
        // whether the weapon lists are present.
        reward_data = proto;
        data_updated = true;
    }

    /// <summary>
    /// Adds the doubled amounts onto the stored reward, so updateData shows the new totals and a
    /// larger exp gain. The bar animation is restarted, and the button is grayed and disabled until
    /// the next OnShow resets it.
    /// </summary>
    private void Toc_player_double_game_reward(toc_player_double_game_reward data)
    {
        PlayerSystem.roleData.double_reward_times = data.times;
        // Without a stored reward there is nothing to add to, so only the doubling count is saved.
        if (reward_data == null)
            return;

        reward_data.exp += data.exp;
        reward_data.coin += data.coin;
        reward_data.medal += data.medal;
        data_updated = true;
        this._exp_fill_start_time = Time.realtimeSinceStartup;
        this._double_btn.enabled = false;
        Util.SetGrayShader(this._double_btn);
        if (_double_effect != null)
        {
            _double_effect.Destroy();
        }
        _double_effect = UIEffect.ShowEffect(this._double_btn.transform, "UI_jianglifanbei_2", 2f, false, true);

        AudioManager.PlayUISound("doubleReward");
    }

	private static void Toc_master_grade_get_point(toc_master_grade_get_point proto)
	{
		// Stores the mentor points until the player leaves the reward popup; see masterGradePoint.
		masterGradePoint = proto.point;
	}
#endregion



	#region 提供外部调用修改的静态方法
    public static void PushWeaponLevelup(object[] args)
    {
        // Entries wait here until PopWeaponLevelup shows them one at a time.
        weapon_lvup_queue.Enqueue(args);
    }

    /// <summary>
    /// Shows at most one queued level-up per call and returns true only when it opened the panel.
    /// If the panel is already open, the entry stays queued and false is returned, as it is when
    /// the queue is empty.
    /// </summary>
    public static bool PopWeaponLevelup()
    {
        if (weapon_lvup_queue.Count > 0)
        {
            if (!UIManager.IsOpen<PanelWeaponLevelup>())
            {
                UIManager.PopPanel<PanelWeaponLevelup>(weapon_lvup_queue.Dequeue(), false, null, LayerType.POP, 0.75f);
                return true;
            }
            return false;
        }
        return false;
    }
	#endregion

}
