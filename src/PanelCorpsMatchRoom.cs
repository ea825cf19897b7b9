/*
 * Runs the room screen for a corps match: five teammate slots, a paged rank list with two rank
 * types, the player's own rank and score texts, and a top-16 name board during the rest stage.
 * OnShow sends the room-join, score, rank-list and my-rank requests, and the Toc_ methods turn the
 * reply messages into view updates. OnUpdateTeamList rebuilds the slots from room info and pins
 * the leader in the first slot, and clicking a member opens an action menu. Update rechecks the
 * match time window every ten seconds to enable the start button and the invite tips, and
 * OnStartClick refuses to start outside that window. The score texts and the my-rank cache are
 * static, so the static score handler can write to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelCorpsMatchRoom : PanelRoomBase
{
	/// <summary>
	/// NORMAL marks an empty slot and HOLD a slot showing a player; HoldTeamListSlot fills only
	/// NORMAL slots, and InitTeamItem sets a slot back to NORMAL.
	/// </summary>
	private enum ITEM_STATE
	{
		NORMAL,
		HOLD
	}

	/// <summary>
	/// One teammate slot: its scene object, the player it shows (null while empty) and whether it
	/// is held.
	/// </summary>
	private class ItemData
	{
		public GameObject m_goItem;

		public p_player_info m_data;

		public ITEM_STATE m_state;
	}

	private const int TEAM_ITEM_SIZE = 5;

	private const int MAX_NUM = 5;

	/// <summary>
	/// Mask shown while a member drop list is open; clicking it runs OnShowMenuHandler, which hides
	/// the list and the mask.
	/// </summary>
	private GameObject _poplist_mask;

	private Button m_btnMyCorp;

	private Text m_btnMyCorpText;

	private Text m_TitleText;

	private Text m_nameTitleText;

	private Text m_myRankText;

	private Text m_rankTitleText;

	private Toggle m_CorpRankToggle;

	private Toggle m_MyRankToggle;

	private DataGrid m_corpsRankListDataGrid;

	private GameObject m_CorpsRankListGo;

	private GameObject m_CorpsTop16;

	private Text m_pageText;

	private Text m_closeTipsText;

	private GameObject m_goTeamList;

	private GameObject m_btnStartGo;

	private Text m_btnStartText;

	private GameObject m_waitTextGo;

	/// <summary>
	/// Five slots, with index 0 reserved for the room leader by OnUpdateTeamList.
	/// </summary>
	private ItemData[] m_listTeamItem;

	/// <summary>
	/// Player of the slot last clicked in ShowInfoMenu; OnOpListItemSelected acts on this id once a
	/// menu entry is picked.
	/// </summary>
	private p_player_info m_selected_data;

	private bool m_bIsOwner;

	/// <summary>
	/// 1-based page of the rank list; the page buttons keep it between 1 and m_totalPage.
	/// </summary>
	private int m_curPage = 1;

	/// <summary>
	/// Recomputed from each rank-list reply and never below 1.
	/// </summary>
	private int m_totalPage = 1;

	/// <summary>
	/// These texts are static so the static onShowScore can write them; initInfoText assigns them.
	/// </summary>
	private static Text m_leftTimesText;

	private static Text m_myScoreText;

	private static Text m_myCorpScoreText;

	private toc_room_info m_tempTeamListData;

	/// <summary>
	/// Menu for the room leader, the only one with KICK; the subtype strings are what
	/// OnOpListItemSelected matches on.
	/// </summary>
	private ItemDropInfo[] m_hostOpArr = new ItemDropInfo[4]
	{
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "LOOKUP",
			label = "Проверить"
		},
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "ADDFRIEND",
			label = "Добавить"
		},
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "KICK",
			label = "Исключить из лобби"
		},
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "CHAT",
			label = "Личн. чат"
		}
	};

	/// <summary>
	/// Menu for other members: the same entries as the leader's without KICK.
	/// </summary>
	private ItemDropInfo[] m_guestOpArr = new ItemDropInfo[3]
	{
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "LOOKUP",
			label = "Проверить"
		},
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "ADDFRIEND",
			label = "Добавить"
		},
		new ItemDropInfo
		{
			type = "OPERATION",
			subtype = "CHAT",
			label = "Личн. чат"
		}
	};

	/// <summary>
	/// Full list from the last rank-list reply; the grid shows only its first five rows.
	/// </summary>
	private List<ItemCorpsRankData> m_rankDataList = new List<ItemCorpsRankData>();

	private List<Text> m_Top16NameTextList16 = new List<Text>();

	/// <summary>
	/// Own rank per rank type name, filled by Toc_player_my_ranks and read by onMyCorp; OnHide
	/// clears it.
	/// </summary>
	private static Dictionary<string, ItemRankData> m_dicMyRankData = new Dictionary<string, ItemRankData>();

	/// <summary>
	/// Rank type of the active tab, set by OnShow and OnRankTabClick; onMyCorp uses it as the cache
	/// key and request name.
	/// </summary>
	private string m_curRankTypeName = "";

	/// <summary>
	/// Last score reply, kept so onShowScore can redraw it when the panel opens.
	/// </summary>
	private static toc_corpsmatch_score_info m_scoreInfo;

	/// <summary>
	/// Match window read at the end of OnShow; Update compares the current time against its start
	/// and end.
	/// </summary>
	private CorpsDataManager.TimeData timeline;

	/// <summary>
	/// Realtime of the last window check; OnShow sets it to 0 so the next Update after showing
	/// checks at once.
	/// </summary>
	private float m_startCheckTime;

	/// <summary>
	/// Whether the current time lies inside the match window; it gates OnStartClick and the invite
	/// tips.
	/// </summary>
	private bool isOpen;

	private bool isCheck = true;

	/// <summary>
	/// Registers this panel as the rank-matching room and lists the prefab, item template and atlas
	/// to preload.
	/// </summary>
	public PanelCorpsMatchRoom()
	{
		SetRoomFunc(RoomFunc.RankMatching);
		SetPanelPrefabPath("UI/Corps/PanelCorpsMatchRoom");
		AddPreLoadRes("UI/Corps/ItemCorpsRank", EResType.UI);
		AddPreLoadRes("UI/Corps/PanelCorpsMatchRoom", EResType.UI);
		AddPreLoadRes("UI/PlayerInfo/PanelRoleDesc", EResType.UI);
		AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
	}

	/// <summary>
	/// Rechecks the window at most every ten seconds: a check at realtime 100 sets m_startCheckTime
	/// to 100, and the next runs once realtime passes 110. Nothing runs while the panel is closed.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (!IsOpen())
		{
			return;
		}
		if ((Time.realtimeSinceStartup - m_startCheckTime) > 10f)
		{
			m_startCheckTime = Time.realtimeSinceStartup;
			isCheck = true;
		}
		// isCheck starts true, so the first open frame checks without waiting for the interval.
		if (isCheck)
		{
			DateTime nowTime = TimeUtil.GetNowTime();
			// isOpen is recomputed on every check, so the button is disabled again once the
			// window closes.
			if (nowTime <= timeline.endTime && nowTime >= timeline.startTime)
			{
				isOpen = true;
			}
			else
			{
				isOpen = false;
			}
			if (isOpen)
			{
				m_btnStartText.text = "Начать подбор";
				Util.SetGoGrayShader(m_btnStartGo, false);
			}
			else
			{
				// Outside the window the button shows the window as start~end in HH:mm and is
				// grayed.
				m_btnStartText.text = $"{timeline.startTime:HH:mm}~{timeline.endTime:HH:mm}старт";
				Util.SetGoGrayShader(m_btnStartGo, true);
			}
			// Runs after every check so empty slots offer an invite only while the window is open.
			showInviteBtn(isOpen);
			isCheck = false;
		}
	}

	/// <summary>
	/// Outside the match window this shows a tip with the window times and never reaches the base
	/// start logic.
	/// </summary>
	protected override void OnStartClick(GameObject target, PointerEventData eventdata)
	{
		if (!isOpen)
		{
			TipsManager.Instance.showTips($"Турнир откроется в {timeline.startTime:HH:mm}~{timeline.endTime:HH:mm}!!", default(Vector4), default(Vector2), 3);
		}
		else
		{
			base.OnStartClick(target, eventdata);
		}
	}

	/// <summary>
	/// Occupied slots always hide their invite tip, and empty slots show it only when isOpen is
	/// true; null entries are skipped.
	/// </summary>
	private void showInviteBtn(bool isOpen)
	{
		for (int i = 0; i < m_listTeamItem.Length; i++)
		{
			if (m_listTeamItem[i] != null)
			{
				if (m_listTeamItem[i].m_data != null)
				{
					ExtendFuncHelper.TrySetActive(m_listTeamItem[i].m_goItem.transform.Find("ask_tip").gameObject, false);
				}
				else
				{
					ExtendFuncHelper.TrySetActive(m_listTeamItem[i].m_goItem.transform.Find("ask_tip").gameObject, isOpen);
				}
			}
		}
	}

	/// <summary>
	/// Looks up every scene object by path under m_tran and caches it. Init must run before
	/// InitEvent and OnShow, which use these fields.
	/// </summary>
	public override void Init()
	{
		base.Init();
		_poplist_mask = m_tran.Find("poplistpanel").gameObject;
		ExtendFuncHelper.TrySetActive(_poplist_mask, false);
		// The DataGrid is added first and then fetched, so the rank grid exists before its item
		// template is set.
		m_tran.Find("optionframe/CorpsRankList/RankGo/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
		m_corpsRankListDataGrid = m_tran.Find("optionframe/CorpsRankList/RankGo/ScrollDataGrid/content").GetComponent<DataGrid>();
		m_corpsRankListDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Corps/ItemCorpsRank"), typeof(ItemCorpsRankInfo));
		m_pageText = m_tran.Find("optionframe/CorpsRankList/RankGo/page/pageText").GetComponent<Text>();
		m_pageText.text = "1/1";
		m_CorpsRankListGo = m_tran.Find("optionframe/CorpsRankList").gameObject;
		m_CorpsTop16 = m_tran.Find("optionframe/CorpsTop16").gameObject;
		// Caches the sixteen labels Top16Name0 to Top16Name15 in index order for
		// showCorpsmatchTop16.
		for (int j = 0; j < 16; j++)
		{
			Text component = m_CorpsTop16.transform.Find("operation/Top16Name" + j).GetComponent<Text>();
			m_Top16NameTextList16.Add(component);
		}
		// The array is created before initRoomMateList fills it, and the team list object below is
		// found before initRoomMateList searches under it.
		m_listTeamItem = new ItemData[5];
		m_goTeamList = m_tran.Find("pageframe/team/teamlist").gameObject;
		ExtendFuncHelper.TrySetActive(m_goTeamList, false);
		m_btnMyCorp = m_tran.Find("optionframe/CorpsRankList/btnMyCorp").GetComponent<Button>();
		m_btnMyCorpText = m_btnMyCorp.transform.Find("Text").GetComponent<Text>();
		m_rankTitleText = m_tran.Find("optionframe/CorpsRankList/myrank").GetComponent<Text>();
		m_myRankText = m_tran.Find("optionframe/CorpsRankList/myrank/rank").GetComponent<Text>();
		m_nameTitleText = m_tran.Find("optionframe/CorpsRankList/RankGo/Title/Text2").GetComponent<Text>();
		m_TitleText = m_tran.Find("optionframe/CorpsRankList/RankGo/Title/Text3").GetComponent<Text>();
		m_waitTextGo = m_tran.Find("optionframe/WaitText").gameObject;
		initRoomMateList();
		InitRankToggle();
		initInfoText();
		InitStart();
	}

	private void initInfoText()
	{
		m_closeTipsText = m_tran.Find("pageframe/myInfoText/TipsText").GetComponent<Text>();
		m_leftTimesText = m_tran.Find("pageframe/myInfoText/leftTimesText").GetComponent<Text>();
		m_myCorpScoreText = m_tran.Find("pageframe/myInfoText/myCorpScoreText").GetComponent<Text>();
		m_myScoreText = m_tran.Find("pageframe/myInfoText/myScoreText").GetComponent<Text>();
	}

	private void InitRankToggle()
	{
		m_CorpRankToggle = m_tran.Find("optionframe/CorpsRankList/tabbar/tabCorpsRank").GetComponent<Toggle>();
		m_MyRankToggle = m_tran.Find("optionframe/CorpsRankList/tabbar/tabMyRank").GetComponent<Toggle>();
		m_CorpRankToggle.isOn = true;
		m_MyRankToggle.isOn = false;
	}

	private void InitStart()
	{
		m_btnStartGo = m_tran.Find("optionframe/btnStart").gameObject;
		m_btnStartText = m_btnStartGo.transform.Find("Text").GetComponent<Text>();
	}

	/// <summary>
	/// Maps children teammate1 to teammate5 onto slots 0 to 4. The ask_tip child opens the invite
	/// request and the slot itself opens the member menu, then each slot starts empty.
	/// </summary>
	private void initRoomMateList()
	{
		for (int i = 1; i <= 5; i++)
		{
			GameObject gameObject = m_goTeamList.transform.Find("teammate" + i).gameObject;
			GameObject gameObject2 = gameObject.transform.Find("ask_tip").gameObject;
			UGUIClickHandler uGUIClickHandler = UGUIClickHandler.Get(gameObject2);
			uGUIClickHandler.onPointerClick += OnClickInviteCorpMate;
			UGUIClickHandler uGUIClickHandler2 = UGUIClickHandler.Get(gameObject);
			uGUIClickHandler2.onPointerClick += ShowInfoMenu;
			ItemData itemData = new ItemData();
			itemData.m_goItem = gameObject;
			itemData.m_data = null;
			itemData.m_state = ITEM_STATE.NORMAL;
			m_listTeamItem[i - 1] = itemData;
			InitTeamItem(itemData);
		}
	}

	/// <summary>
	/// Puts a slot into its empty look: player widgets hidden, invite markers shown, data cleared
	/// and state NORMAL. The invite tip is shown here whatever the window; showInviteBtn sets it by
	/// the window on its next check.
	/// </summary>
	private void InitTeamItem(ItemData item)
	{
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("head").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("armylvl").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("inner").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("owner").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("goldace").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("silverace").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("acheive").gameObject, false);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask").gameObject, true);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask_tip").gameObject, true);
		ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("vip").gameObject, false);
		item.m_data = null;
		item.m_state = ITEM_STATE.NORMAL;
	}

	/// <summary>
	/// Ignores the message argument and redraws from RoomModel.RoomInfo.
	/// </summary>
	private void Toc_room_info(toc_room_info data)
	{
		OnUpdateTeamList(RoomModel.RoomInfo);
	}

	/// <summary>
	/// Shows the team list even when teamData is null, then returns without touching the slots.
	/// </summary>
	private void OnUpdateTeamList(toc_room_info teamData)
	{
		ExtendFuncHelper.TrySetActive(m_goTeamList, true);
		if (teamData == null)
		{
			return;
		}
		p_player_info[] players = teamData.players;
		long leader = teamData.leader;
		if (leader == PlayerSystem.roleId)
		{
			m_bIsOwner = true;
		}
		else
		{
			m_bIsOwner = false;
		}
		// Clears all five slots first, because HoldTeamListSlot skips slots that are already held.
		for (int i = 0; i < 5; i++)
		{
			InitTeamItem(m_listTeamItem[i]);
		}
		// Players before the leader go to slot j+1 and players after it go to slot j, so the
		// leader's gap closes. For players [A, B, L, C] with L as leader, A goes to slot 1, B to
		// 2, L to 0 and C to 3. If the leader is absent, every player shifts by one and the fifth
		// one (j = 4) gets no slot.
		bool flag = false;
		for (int j = 0; j < players.Length; j++)
		{
			p_player_info p_player_info = players[j];
			long id = p_player_info.id;
			if (id == leader)
			{
				flag = true;
				ItemData item = m_listTeamItem[0];
				HoldTeamListSlot(item, p_player_info);
			}
			else if (!flag)
			{
				if (j + 1 < 5)
				{
					ItemData item2 = m_listTeamItem[j + 1];
					HoldTeamListSlot(item2, p_player_info);
				}
			}
			else if (j < 5)
			{
				ItemData item3 = m_listTeamItem[j];
				HoldTeamListSlot(item3, p_player_info);
			}
		}
		// The owner badge is shown only on slot 0, and only when the leader was found.
		ItemData itemData = m_listTeamItem[0];
		if (itemData.m_state == ITEM_STATE.HOLD)
		{
			ExtendFuncHelper.TrySetActive(itemData.m_goItem.transform.Find("owner").gameObject, true);
		}
		ShowOperationPri();
	}

	/// <summary>
	/// The leader sees the start button and everyone else sees the wait text.
	/// </summary>
	private void ShowOperationPri()
	{
		if (m_bIsOwner)
		{
			ExtendFuncHelper.TrySetActive(m_btnStartGo, true);
			ExtendFuncHelper.TrySetActive(m_waitTextGo, false);
		}
		else
		{
			ExtendFuncHelper.TrySetActive(m_btnStartGo, false);
			ExtendFuncHelper.TrySetActive(m_waitTextGo, true);
		}
	}

	/// <summary>
	/// Fills an empty slot with a player's icon (scaled to 0.8), army icon and level, full name,
	/// member badge and title counts. A slot already held is left unchanged.
	/// </summary>
	private void HoldTeamListSlot(ItemData item, p_player_info data)
	{
		if (item.m_state != ITEM_STATE.HOLD)
		{
			item.m_state = ITEM_STATE.HOLD;
			item.m_data = data;
			GameObject gameObject = item.m_goItem.transform.Find("ask").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject, false);
			GameObject gameObject2 = item.m_goItem.transform.Find("ask_tip").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject2, false);
			GameObject gameObject3 = item.m_goItem.transform.Find("head").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject3, true);
			Image component = gameObject3.transform.Find("icon").GetComponent<Image>();
			ExtendFuncHelper.SetSprite(component, ResourceManager.LoadRoleIconBig(data.icon));
			component.SetNativeSize();
			component.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			GameObject gameObject4 = item.m_goItem.transform.Find("armylvl").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject4, true);
			Image component2 = gameObject4.transform.Find("army").GetComponent<Image>();
			ExtendFuncHelper.SetSprite(component2, ResourceManager.LoadArmyIcon(data.level));
			Text component3 = gameObject4.transform.Find("level").GetComponent<Text>();
			component3.text = $"{data.level} ур";
			GameObject gameObject5 = item.m_goItem.transform.Find("inner").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject5, true);
			Text component4 = gameObject5.transform.Find("name").GetComponent<Text>();
			component4.text = PlayerSystem.GetRoleNameFull(data.name, data.id);
			GameObject gameObject7 = item.m_goItem.transform.Find("vip").gameObject;
			Image component5 = item.m_goItem.transform.Find("vip").GetComponent<Image>();
			// For values other than the three member types the badge keeps the hidden state set by
			// InitTeamItem.
			MemberManager.MEMBER_TYPE vip_level = (MemberManager.MEMBER_TYPE)data.vip_level;
			if (vip_level == MemberManager.MEMBER_TYPE.MEMBER_NONE)
			{
				ExtendFuncHelper.TrySetActive(gameObject7, false);
			}
			else if (vip_level == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
			{
				ExtendFuncHelper.TrySetActive(gameObject7, true);
				ExtendFuncHelper.SetSprite(component5, ResourceManager.LoadSprite("Common", "member_icon"));
				component5.SetNativeSize();
			}
			else if (vip_level == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
			{
				ExtendFuncHelper.TrySetActive(gameObject7, true);
				ExtendFuncHelper.SetSprite(component5, ResourceManager.LoadSprite("Common", "high_member_icon"));
				component5.SetNativeSize();
			}
			GameObject gameObject8 = gameObject5.transform.Find("vipname").gameObject;
			ExtendFuncHelper.TrySetActive(gameObject8, false);
			// Icons come from fixed title indexes (gold ace 1, silver ace 2, achievement 0), so
			// titles must have at least three entries.
			Transform t = item.m_goItem.transform.Find("goldace");
			ExtendFuncHelper.TrySetActive(t.gameObject, true);
			t.Find("num").GetComponent<Text>().text = data.titles[1].cnt.ToString();
			ExtendFuncHelper.SetSprite(t.GetComponent<Image>(), ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[1].title, data.titles[1].type)));
			Transform t2 = item.m_goItem.transform.Find("silverace");
			ExtendFuncHelper.TrySetActive(t2.gameObject, true);
			t2.Find("num").GetComponent<Text>().text = data.titles[2].cnt.ToString();
			ExtendFuncHelper.SetSprite(t2.GetComponent<Image>(), ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[2].title, data.titles[2].type)));
			Transform t3 = item.m_goItem.transform.Find("acheive");
			ExtendFuncHelper.TrySetActive(t3.gameObject, true);
			ExtendFuncHelper.SetSprite(t3.GetComponent<Image>(), ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(data.titles[0].title, data.titles[0].type)));
			t3.Find("num").GetComponent<Text>().text = data.titles[0].cnt.ToString();
			// Counts are then replaced from entries named mvp, gold_ace and silver_ace wherever
			// they sit, while the icons stay from the fixed indexes.
			p_title_info[] titles = data.titles;
			foreach (p_title_info p_title_info in titles)
			{
				if (p_title_info.title == "mvp")
				{
					t3.Find("num").GetComponent<Text>().text = p_title_info.cnt.ToString();
				}
				if (p_title_info.title == "gold_ace")
				{
					t.Find("num").GetComponent<Text>().text = p_title_info.cnt.ToString();
				}
				if (p_title_info.title == "silver_ace")
				{
					t2.Find("num").GetComponent<Text>().text = p_title_info.cnt.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Any empty slot's invite tip sends the same request, a non-friend invite list with stage 0
	/// and an empty stage type.
	/// </summary>
	private void OnClickInviteCorpMate(GameObject target, PointerEventData eventData)
	{
		tos_player_room_invitelist protocol = new tos_player_room_invitelist
		{
			is_friend = false,
			stage = 0,
			stage_type = ""
		};
		NetLayer.Send(protocol);
	}

	/// <summary>
	/// Finds the clicked slot and records its data even when it is empty. A menu opens only for a
	/// held slot of another player, and the mask is shown first so a click outside closes it.
	/// </summary>
	private void ShowInfoMenu(GameObject target, PointerEventData eventData)
	{
		for (int i = 0; i < 5; i++)
		{
			ItemData itemData = m_listTeamItem[i];
			if (itemData.m_goItem.gameObject == target)
			{
				m_selected_data = itemData.m_data;
				if (itemData.m_state == ITEM_STATE.HOLD && m_selected_data != null && m_selected_data.id != PlayerSystem.roleId)
				{
					if (m_bIsOwner)
					{
						ExtendFuncHelper.TrySetActive(_poplist_mask, true);
						UIManager.ShowDropList(m_hostOpArr, OnOpListItemSelected, m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
					}
					else
					{
						ExtendFuncHelper.TrySetActive(_poplist_mask, true);
						UIManager.ShowDropList(m_guestOpArr, OnOpListItemSelected, m_tran, itemData.m_goItem, 220f, 30f, UIManager.DropListPattern.Ex);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Hides the mask, then acts on m_selected_data by the chosen subtype; if no player is
	/// recorded, nothing else happens.
	/// </summary>
	private void OnOpListItemSelected(ItemDropInfo data)
	{
		ExtendFuncHelper.TrySetActive(_poplist_mask, false);
		if (m_selected_data != null)
		{
			long id = m_selected_data.id;
			if (data.subtype == "LOOKUP")
			{
				PlayerFriendData.ViewPlayer(id);
			}
			else if (data.subtype == "ADDFRIEND")
			{
				PlayerFriendData.AddFriend(id);
			}
			else if (data.subtype == "CHAT")
			{
				// Builds a private-chat record marked online, with friend status looked up now,
				// and opens the small chat panel on it.
				PlayerRecord playerRecord = new PlayerRecord();
				playerRecord.m_iPlayerId = id;
				playerRecord.m_strName = PlayerSystem.GetRoleNameFull(m_selected_data.name, m_selected_data.id);
				playerRecord.m_iLevel = m_selected_data.level;
				playerRecord.m_bOnline = true;
				playerRecord.m_isFriend = PlayerFriendData.singleton.isFriend(id);
				playerRecord.m_iHead = m_selected_data.icon;
				ChatMsgTips chatMsgTips = new ChatMsgTips();
				chatMsgTips.m_rcd = playerRecord;
				chatMsgTips.m_eChannel = CHAT_CHANNEL.CC_PRIVATE;
				UIManager.PopChatPanel<PanelChatSmall>(new object[1]
				{
					chatMsgTips
				}, false);
			}
			else if (data.subtype == "KICK")
			{
				tos_room_kick_player protocol = new tos_room_kick_player
				{
					id = id
				};
				NetLayer.Send(protocol);
			}
		}
	}

	/// <summary>
	/// With flag fixed at false this hides the rank list and shows the top-16 board.
	/// </summary>
	private void showCorpsRankList()
	{
		bool flag = false;
		ExtendFuncHelper.TrySetActive(m_CorpsRankListGo, flag);
		ExtendFuncHelper.TrySetActive(m_CorpsTop16, !flag);
	}

	/// <summary>
	/// Shows the first five entries, one page, of the reply in the grid and keeps the whole list.
	/// For a reply of three entries the grid gets three rows. An empty reply also resets the
	/// current page to 1 before the "current/total" text is written.
	/// </summary>
	private void setCorpsRankData(List<ItemCorpsRankData> dataList)
	{
		List<ItemCorpsRankData> list = new List<ItemCorpsRankData>();
		m_rankDataList = dataList;
		for (int i = 0; i < 5; i++)
		{
			if (i <= dataList.Count - 1)
			{
				list.Add(dataList[i]);
			}
		}
		m_corpsRankListDataGrid.Data = list.ToArray();
		if (dataList.Count == 0)
		{
			m_curPage = 1;
		}
		m_pageText.text = m_curPage + "/" + m_totalPage;
	}

	/// <summary>
	/// Connects the mask, both rank tabs, the page arrows, the rule button and the my-corps button
	/// to their handlers.
	/// </summary>
	public override void InitEvent()
	{
		UGUIClickHandler.Get(_poplist_mask).onPointerClick += OnShowMenuHandler;
		UGUIClickHandler.Get(m_CorpRankToggle.gameObject).onPointerClick += OnRankTabClick;
		UGUIClickHandler.Get(m_MyRankToggle.gameObject).onPointerClick += OnRankTabClick;
		UGUIClickHandler.Get(m_tran.Find("optionframe/CorpsRankList/RankGo/page/left").gameObject).onPointerClick += OnClkPageup;
		UGUIClickHandler.Get(m_tran.Find("optionframe/CorpsRankList/RankGo/page/right").gameObject).onPointerClick += OnClkPagedown;
		UGUIClickHandler.Get(m_tran.Find("pageframe/ruleintro")).onPointerClick += delegate
		{
			UIManager.PopRulePanel("CorpsMatch");
		};
		UGUIClickHandler.Get(m_btnMyCorp.gameObject).onPointerClick += onMyCorp;
	}

	private void OnShowMenuHandler(GameObject target = null, PointerEventData eventData = null)
	{
		UIManager.HideDropList();
		ExtendFuncHelper.TrySetActive(_poplist_mask, false);
	}

	/// <summary>
	/// Jumps to the page holding the player's own rank, which is the rank divided by 5 and rounded
	/// up. Rank 12 gives 12 % 5 = 2, so page 12 / 5 + 1 = 3, and rank 10 gives page 2. Rank 0 means
	/// unranked and shows a tip; without a cached entry for the active type nothing happens.
	/// </summary>
	private void onMyCorp(GameObject target, PointerEventData eventData)
	{
		if (m_dicMyRankData.ContainsKey(m_curRankTypeName))
		{
			ItemRankData itemRankData = m_dicMyRankData[m_curRankTypeName];
			if (itemRankData != null)
			{
				if (itemRankData.queue == 0)
				{
					UIManager.ShowTipPanel("К сожалению, вы не попали в рейтинг", null);
					return;
				}
				int num = itemRankData.queue % 5;
				num = ((num != 0) ? (itemRankData.queue / 5 + 1) : (itemRankData.queue / 5));
				m_curPage = num;
				tos_player_rank_list protocol = new tos_player_rank_list
				{
					name = m_curRankTypeName,
					page = m_curPage
				};
				NetLayer.Send(protocol);
			}
		}
	}

	/// <summary>
	/// Chooses the rank type by the clicked tab's object name, relabels the columns, then requests
	/// page 1 of that type and the player's own ranks.
	/// </summary>
	private void OnRankTabClick(GameObject target, PointerEventData eventData)
	{
		m_curPage = 1;
		if (target.name == "tabCorpsRank")
		{
			m_rankTitleText.text = "Ранг:";
			m_curRankTypeName = "corpsmatch";
			m_TitleText.text = "Балл";
			m_nameTitleText.text = "Отряда";
			m_btnMyCorpText.text = "Мой отряд";
		}
		else if (target.name == "tabMyRank")
		{
			m_TitleText.text = "Победы";
			m_nameTitleText.text = "Имя";
			m_rankTitleText.text = "Рейт.:";
			m_curRankTypeName = "corpsmatch_win_rounds";
			m_btnMyCorpText.text = "Победы";
		}
		tos_player_rank_list protocol = new tos_player_rank_list
		{
			name = m_curRankTypeName,
			page = m_curPage
		};
		NetLayer.Send(protocol);
		tos_player_my_ranks protocol2 = new tos_player_my_ranks();
		NetLayer.Send(protocol2);
	}

	/// <summary>
	/// Moves back one page unless already on page 1; the rank type comes from the toggle state, not
	/// from m_curRankTypeName.
	/// </summary>
	private void OnClkPageup(GameObject target, PointerEventData eventData)
	{
		if (m_curPage > 1)
		{
			m_curPage--;
			tos_player_rank_list protocol = new tos_player_rank_list
			{
				name = getRankTypeName(),
				page = m_curPage
			};
			NetLayer.Send(protocol);
		}
	}

	/// <summary>
	/// Moves forward one page while below m_totalPage.
	/// </summary>
	private void OnClkPagedown(GameObject target, PointerEventData eventData)
	{
		if (m_curPage < m_totalPage)
		{
			m_curPage++;
			tos_player_rank_list protocol = new tos_player_rank_list
			{
				name = getRankTypeName(),
				page = m_curPage
			};
			NetLayer.Send(protocol);
		}
	}

	private string getRankTypeName()
	{
		if (m_MyRankToggle.isOn)
		{
			return "corpsmatch_win_rounds";
		}
		return "corpsmatch";
	}

	/// <summary>
	/// The closing tip and the two score texts are never shown together.
	/// </summary>
	private void showCloseTips(bool isShow)
	{
		ExtendFuncHelper.TrySetActive(m_closeTipsText.gameObject, isShow);
		ExtendFuncHelper.TrySetActive(m_myScoreText.gameObject, !isShow);
		ExtendFuncHelper.TrySetActive(m_myCorpScoreText.gameObject, !isShow);
	}

	/// <summary>
	/// Joins the corps-match group channel when not yet in a room, draws any room info already
	/// present, and requests the score, page 1 of the corps ranking and the player's own ranks.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
		m_startCheckTime = 0f;
		if (!RoomModel.IsInRoom)
		{
			tos_joinroom_create protocol = new tos_joinroom_create
			{
				channel = RoomModel.FindChannelByType(ChannelTypeEnum.corpsmatch_group),
				stage = 0
			};
			NetLayer.Send(protocol);
		}
		m_tempTeamListData = RoomModel.RoomInfo;
		if (m_tempTeamListData != null)
		{
			OnUpdateTeamList(m_tempTeamListData);
			m_tempTeamListData = null;
		}
		tos_corpsmatch_score_info protocol2 = new tos_corpsmatch_score_info();
		NetLayer.Send(protocol2);
		tos_player_rank_list protocol3 = new tos_player_rank_list
		{
			name = "corpsmatch",
			page = 1
		};
		NetLayer.Send(protocol3);
		m_rankTitleText.text = "Ранг:";
		m_btnMyCorpText.text = "Мой отряд";
		m_CorpRankToggle.isOn = true;
		m_MyRankToggle.isOn = false;
		// The toggles were just set, so this gives the corps-rank type.
		m_curRankTypeName = getRankTypeName();
		// During the rest stage the top-16 board replaces the rank list.
		if (CorpsDataManager.m_matchStage == ToS_CorpsMatchState.eCorpsMatchRest)
		{
			ExtendFuncHelper.TrySetActive(m_CorpsRankListGo, false);
			ExtendFuncHelper.TrySetActive(m_CorpsTop16, true);
			showCorpsmatchTop16();
		}
		tos_player_my_ranks protocol4 = new tos_player_my_ranks();
		NetLayer.Send(protocol4);
		// Shows the score cached from an earlier reply until the new one arrives.
		onShowScore();
		m_curPage = 1;
		showCloseTips(CorpsDataManager.m_matchStage == ToS_CorpsMatchState.eCorpsMatchRest);
		timeline = CorpsDataManager.GetCorpsMatchTime();
	}

	/// <summary>
	/// Clearing the static rank cache makes onMyCorp do nothing until the next my-ranks reply.
	/// </summary>
	public override void OnHide()
	{
		base.OnHide();
		m_dicMyRankData.Clear();
	}

	public override void OnBack()
	{
		UIManager.ShowPanel<PanelCorpsEnter>();
	}

	public override void OnDestroy()
	{
	}

	/// <summary>
	/// Builds one row per entry, using corps names for the corps ranking and player names
	/// otherwise. Ranks count up from data.start, and total pages are data.size over 5 rounded up,
	/// at least 1: size 23 gives 5 pages and size 0 gives 1.
	/// </summary>
	private void Toc_player_rank_list(toc_player_rank_list data)
	{
		List<ItemCorpsRankData> list = new List<ItemCorpsRankData>();
		for (int i = 0; i < data.list.Length; i++)
		{
			ItemCorpsRankData itemCorpsRankData = new ItemCorpsRankData();
			itemCorpsRankData.id = data.list[i].id;
			if (data.name == "corpsmatch")
			{
				itemCorpsRankData.name = data.list[i].corps_name;
			}
			else
			{
				itemCorpsRankData.name = data.list[i].name;
			}
			itemCorpsRankData.rank = data.start + i;
			itemCorpsRankData.score = data.list[i].val;
			list.Add(itemCorpsRankData);
		}
		m_totalPage = ((data.size % 5 != 0) ? (data.size / 5 + 1) : (data.size / 5));
		m_totalPage = ((m_totalPage == 0) ? 1 : m_totalPage);
		setCorpsRankData(list);
	}

	/// <summary>
	/// Static so it works without an instance. The remaining rounds are always stored, but nothing
	/// more happens when the corps panel or the hall battle panel opened the match.
	/// </summary>
	private static void Toc_corpsmatch_score_info(toc_corpsmatch_score_info scoreInfo)
	{
		CorpsDataManager.m_CorpsMatcheftTimes = scoreInfo.remain_rounds;
		if (CorpsDataManager.IsOpenByCorpsPanel || CorpsDataManager.IsOpenByHallBattlePanel)
		{
			return;
		}
		m_scoreInfo = scoreInfo;
		if (UIManager.GetPanel<PanelCorpsMatchRoom>() != null)
		{
			onShowScore();
		}
		// With no rounds left it shows a tip only when the hour is from 19 up to 20, then always
		// sends a room-leave and shows the enter panel if it is not already shown.
		if (scoreInfo.remain_rounds <= 0)
		{
			DateTime nowTime = TimeUtil.GetNowTime();
			if (nowTime.Hour >= 19 && nowTime.Hour < 21)
			{
				TipsManager.Instance.showTips("Попытки участия в турнире исчерпаны!", default(Vector4), default(Vector2), 3);
			}
			NetLayer.Send(new tos_room_leave());
			if (UIManager.GetPanel<PanelCorpsEnter>() == null)
			{
				UIManager.ShowPanel<PanelCorpsEnter>();
			}
		}
	}

	/// <summary>
	/// Writes the three score texts only when a score reply is cached and this panel is open.
	/// </summary>
	private static void onShowScore()
	{
		if (m_scoreInfo != null && UIManager.IsOpen<PanelCorpsMatchRoom>())
		{
			m_leftTimesText.text = "<color='#B5B5B5'>Попытки: </color><color='#B5B5B5'>" + m_scoreInfo.remain_rounds + "</color>";
			m_myCorpScoreText.text = "<color='#B5B5B5'>Очки отряда: </color><color='#B5B5B5'>" + m_scoreInfo.corps_score + "</color>";
			m_myScoreText.text = "<color='#B5B5B5'>Мой счет: </color><color='#B5B5B5'>" + m_scoreInfo.player_score + "</color>";
		}
	}

	/// <summary>
	/// Blanks all sixteen labels first so names from an earlier list do not remain, then fills
	/// names in order from the first label.
	/// </summary>
	private void showCorpsmatchTop16()
	{
		for (int i = 0; i < 16; i++)
		{
			m_Top16NameTextList16[i].text = "";
		}
		p_corpsmatch_member[] top16NameList = CorpsDataManager.m_Top16NameList16;
		if (top16NameList == null)
		{
			return;
		}
		for (int j = 0; j < top16NameList.Length; j++)
		{
			m_Top16NameTextList16[j].text = top16NameList[j].name;
		}
	}

	/// <summary>
	/// Uses only the entry for the active tab's rank type, caches it for onMyCorp and shows its
	/// rank, or "Нету" when the rank is 0. Only the first matching entry is read.
	/// </summary>
	private void Toc_player_my_ranks(toc_player_my_ranks data)
	{
		for (int i = 0; i < data.ranks.Length; i++)
		{
			if (m_CorpRankToggle.isOn && data.ranks[i].name == "corpsmatch")
			{
				ItemRankData itemRankData = new ItemRankData();
				itemRankData.queue = data.ranks[i].rank;
				itemRankData.val = data.ranks[i].val;
				itemRankData.ext = data.ranks[i].ext;
				m_dicMyRankData[data.ranks[i].name] = itemRankData;
				if (data.ranks[i].rank == 0)
				{
					m_myRankText.text = "Нету";
				}
				else
				{
					m_myRankText.text = data.ranks[i].rank.ToString();
				}
				break;
			}
			if (m_MyRankToggle.isOn && data.ranks[i].name == "corpsmatch_win_rounds")
			{
				ItemRankData itemRankData2 = new ItemRankData();
				itemRankData2.queue = data.ranks[i].rank;
				itemRankData2.val = data.ranks[i].val;
				itemRankData2.ext = data.ranks[i].ext;
				m_dicMyRankData[data.ranks[i].name] = itemRankData2;
				if (data.ranks[i].rank == 0)
				{
					m_myRankText.text = "Нету";
				}
				else
				{
					m_myRankText.text = data.ranks[i].rank.ToString();
				}
				break;
			}
		}
	}
}
