/*
 * Shows paged leaderboards in a UI panel and caches each page the server sends for 60 seconds. The
 * cache lives in static dictionaries that outlast panel instances until OnHide clears them.
 * Leaderboard types are filtered from ConfigRanklist by a bitmask and numbered by position, and
 * that number (m_curRankType) keys the page arrays and caches. User actions go through
 * RequestData, which redraws from the cache on a hit or sends a network request on a miss. The
 * Toc_* handlers then fill the cache, set the current page and call ShowRankList. Friends-only
 * mode switches page counters, limits, caches and requests to a parallel set holding one unpaged
 * friend list per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelRankList : BasePanel
{
	/// <summary>
	/// Bit flags tested against each config row's Special field in InitRankInfo; a row is listed
	/// when any of its bits overlap the mask.
	/// </summary>
	public const int NEW_RANKLIST = 1;
	public const int NORMAL_RANKLIST = 2;
	public const int CORPS_RANKLIST = 4;
	public const int ENTERTAIN_RANKLIST = 8;

	/// <summary>
	/// Current page per leaderboard index for the full lists; InitRankInfo reallocates this to the
	/// number of filtered types.
	/// </summary>
	private static int[] m_iCurPageNum = new int[9];

	/// <summary>
	/// Current page per leaderboard index in friends-only mode, reallocated alongside
	/// m_iCurPageNum.
	/// </summary>
	private static int[] m_iCurFndPageNum = new int[9];

	/// <summary>
	/// Rows per page, used to turn a total row count into a page count and a rank into a page and
	/// row.
	/// </summary>
	private static int NUM_OF_PAGE = 30;

	private static int PAGE_MAX = 10;

	private static List<ItemRankTitleData> m_lstRankTitle = new List<ItemRankTitleData>();

	private DataGrid m_titleDataGrid;

	private int page;

	/// <summary>
	/// Leaderboard index to page number to cached page; a page counts as present only while its
	/// timer is positive and it has rows.
	/// </summary>
	private static Dictionary<int, Dictionary<int, PanelRankList.ItemList>> m_dicRankData = new Dictionary<int, Dictionary<int, PanelRankList.ItemList>>();

	public static int m_curRankType = 0;

	private static List<ConfigRanklistLine> m_lstRankListLine = new List<ConfigRanklistLine>();

	private static List<string> m_lstRankName = new List<string>();

	/// <summary>
	/// The player's own rank per leaderboard index, filled from the my-ranks response; a queue of 0
	/// means not ranked.
	/// </summary>
	private static Dictionary<int, ItemRankData> m_dicMyRankData = new Dictionary<int, ItemRankData>();

	private static bool m_bFriendOnly = false;

	/// <summary>
	/// Friends-only cache: one unpaged list of all friends per leaderboard index.
	/// </summary>
	private static Dictionary<int, PanelRankList.ItemList> m_dicFriendRankData = new Dictionary<int, PanelRankList.ItemList>();

	/// <summary>
	/// Page counts per leaderboard index, computed from the server's total size (full lists) or the
	/// friend list length.
	/// </summary>
	private static int[] m_arrPageNumMax = new int[9];

	private static int[] m_arrFriendPageNumMax = new int[9];

	private ItemDropInfo[] _optionList;

	/// <summary>
	/// Per leaderboard name, the BeginRank of each reward row in config order, parallel to the
	/// lists in m_rewardData.
	/// </summary>
	private Dictionary<string, List<int>> m_rewardStartRank;

	private Dictionary<string, List<ConfigRanklistRewardLine>> m_rewardData;

	private List<ItemRankData> m_lstViewData;

	private DataGrid m_dataGrid;

	private Text m_txtPageHit;

	private Text m_txtRoleName;

	private Text m_txtMyScore;

	private Text m_txtMyQueue;

	private Text m_txtValueName;

	private Text m_txtRankName;

	private Text m_txtFriendOnly;

	/// <summary>
	/// Seconds a cached page stays valid; Update counts it down every frame.
	/// </summary>
	private static float UPDATE_TIME = 60f;

	public GameObject dropTarget;

	private GameObject m_goFriendOnly;

	public static Action OnBackCallBack;

	/// <summary>
	/// Set when a jump to the player's own rank had to fetch a page first, so that UpdateView
	/// repeats the jump once the data arrives.
	/// </summary>
	private bool m_setMyPosition;

	private GameObject m_armyrank;

	private GameObject m_goCorpsRank;

	private Vector2 m_origCorpsAnchorPos;

	private Text m_txtAdd;

	private Text m_txtMy;

	private Text m_txtShortInfo;

	private Image m_rewardPic;

	private Text m_isGetReward;

	public ItemDropInfo[] OptionList
	{
		get
		{
			return this._optionList;
		}
	}

	public PanelRankList()
	{
		base.SetPanelPrefabPath("UI/RankList/PanelRankList");
		base.AddPreLoadRes("UI/RankList/PanelRankList", EResType.UI, 0);
		base.AddPreLoadRes("UI/RankList/ItemRankListInfo", EResType.UI, 0);
		base.AddPreLoadRes("UI/RankList/ItemRankTitle", EResType.UI, 0);
		base.AddPreLoadRes("Atlas/RankList", EResType.Atlas, 0);
		base.AddPreLoadRes("Atlas/Chat", EResType.Atlas, 0);
	}

	/// <summary>
	/// Returns null when the index is past the filtered list, such as before InitRankInfo has run.
	/// </summary>
	public static ConfigRanklistLine GetRanklistLine(int eType)
	{
		if (PanelRankList.m_lstRankListLine.Count > eType)
		{
			return PanelRankList.m_lstRankListLine[eType];
		}
		return null;
	}

	/// <summary>
	/// Caches UI references, builds the two-entry action menu and groups reward config rows by
	/// leaderboard name. The reward lookup in SetRewardTextAndImage depends on the rows of each
	/// name appearing in ascending BeginRank order.
	/// </summary>
	public override void Init()
	{
		this.m_lstViewData = new List<ItemRankData>();
		this.m_rewardData = new Dictionary<string, List<ConfigRanklistRewardLine>>();
		this.m_rewardStartRank = new Dictionary<string, List<int>>();
		this.dropTarget = m_tran.Find("dropTarget").gameObject;
		this.m_dataGrid = m_tran.Find("Frame/Right/MiddleList/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
		this.m_dataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/RankList/ItemRankListInfo"), typeof(ItemRankListInfo), false, null, null);
		this.m_dataGrid.useLoopItems = true;
		this.m_titleDataGrid = m_tran.Find("Frame/Left/RankTitle/content").gameObject.AddComponent<DataGrid>();
		this.m_titleDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/RankList/ItemRankTitle"), typeof(ItemRankTitle), false, null, null);
		this.m_titleDataGrid.onItemSelected = new DataGrid.OnDataGridItemSelect(this.OnSelectRankTitle);
		this.m_txtPageHit = m_tran.Find("Frame/Right/BottomPageHit/cur_page").GetComponent<Text>();
		this.m_txtMyScore = m_tran.Find("Frame/Right/Score/MyScore/Value").GetComponent<Text>();
		this.m_txtMyQueue = m_tran.Find("Frame/Right/Score/MyRank/Text").GetComponent<Text>();
		this.m_txtValueName = m_tran.Find("Frame/Right/MiddleList/Title/Score/Text").GetComponent<Text>();
		this.m_txtRankName = m_tran.Find("Frame/Right/MiddleList/Title/Name/Text").GetComponent<Text>();
		this.m_txtFriendOnly = m_tran.Find("Frame/Right/Operate/FriendOnly/Text").GetComponent<Text>();
		this.m_goFriendOnly = m_tran.Find("Frame/Right/Operate/FriendOnly").gameObject;
		this.m_txtAdd = m_tran.Find("Frame/Right/Operate/AddFriend/Text").GetComponent<Text>();
		this.m_txtMy = m_tran.Find("Frame/Right/Operate/MyPosition/Text").GetComponent<Text>();
		this.m_txtShortInfo = m_tran.Find("Frame/Right/Reward/text/rule").GetComponent<Text>();
		this.m_rewardPic = m_tran.Find("Frame/Right/Reward/item_pic").GetComponent<Image>();
		this.m_isGetReward = m_tran.Find("Frame/Right/Reward/text/can_get_reward").GetComponent<Text>();
		// Subtypes "1" and "2" are the values DoOption dispatches on.
		this._optionList = new ItemDropInfo[]
		{
			new ItemDropInfo
			{
				type = "RankList",
				subtype = "1",
				label = "Проверить"
			},
			new ItemDropInfo
			{
				type = "RankList",
				subtype = "2",
				label = "Добавить"
			}
		};
		this.page = 0;
		ConfigRanklistReward config = ConfigManager.GetConfig<ConfigRanklistReward>();
		foreach (ConfigRanklistRewardLine current in config.m_dataArr)
		{
			if (!this.m_rewardStartRank.ContainsKey(current.Name))
			{
				this.m_rewardStartRank[current.Name] = new List<int>();
			}
			this.m_rewardStartRank[current.Name].Add(current.BeginRank);
			if (!this.m_rewardData.ContainsKey(current.Name))
			{
				this.m_rewardData[current.Name] = new List<ConfigRanklistRewardLine>();
			}
			this.m_rewardData[current.Name].Add(current);
		}
	}

	/// <summary>
	/// Ages every cached page and friend list by the frame time; once a timer reaches 0,
	/// HasRankData reports a miss and the next request goes back to the server.
	/// </summary>
	public override void Update()
	{
		foreach (KeyValuePair<int, Dictionary<int, PanelRankList.ItemList>> current in PanelRankList.m_dicRankData)
		{
			foreach (KeyValuePair<int, PanelRankList.ItemList> current2 in current.Value)
			{
				PanelRankList.ItemList value = current2.Value;
				value.m_fTime -= Time.deltaTime;
			}
		}
		foreach (KeyValuePair<int, PanelRankList.ItemList> current3 in PanelRankList.m_dicFriendRankData)
		{
			PanelRankList.ItemList value2 = current3.Value;
			value2.m_fTime -= Time.deltaTime;
		}
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/BottomPageHit/pre_btn").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkPageup);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/BottomPageHit/next_btn").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkPagedown);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/Operate/LookUp").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnLookUp);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/Operate/LookNo1").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnSelectFirst);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/Operate/MyPosition").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnMyPosition);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/Operate/AddFriend").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnAddFriend);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/Operate/FriendOnly").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnFriendOnly);
		UGUIClickHandler.Get(m_tran.Find("Frame/Right/LongInfo").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnExplain);
		UGUIClickHandler.Get(this.dropTarget).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnDropClick);
	}

	/// <summary>
	/// Always opens on the first listed leaderboard with friends-only mode off. InitRankInfo must
	/// run before the title grid is filled and UpdateView reads the config line.
	/// </summary>
	public override void OnShow()
	{
		PanelRankList.m_curRankType = 0;
		ExtendFuncHelper.TrySetActive(this.dropTarget, false);
		PanelRankList.m_bFriendOnly = false;
		this.ResetFriendOnly();
		PanelRankList.InitRankInfo(0);
		this.m_titleDataGrid.Data = PanelRankList.m_lstRankTitle.ToArray();
		this.UpdateView();
	}

	/// <summary>
	/// Drops all static caches and the filtered type list, so the next open rebuilds types from
	/// config and refetches ranks.
	/// </summary>
	public override void OnHide()
	{
		PanelRankList.m_bFriendOnly = false;
		this.ResetFriendOnly();
		PanelRankList.m_dicRankData.Clear();
		PanelRankList.m_dicMyRankData.Clear();
		PanelRankList.m_dicFriendRankData.Clear();
		PanelRankList.m_lstRankName.Clear();
		PanelRankList.m_lstRankListLine.Clear();
		PanelRankList.m_lstRankTitle.Clear();
	}

	/// <summary>
	/// Acts on the data grid's current selection; the m_data argument is not read.
	/// </summary>
	public void DoOption(string subType, ItemRankData m_data)
	{
		if (subType == "2")
		{
			this.OnAddFriend(null, null);
			return;
		}
		if (subType == "1")
		{
			this.OnLookUp(null, null);
			return;
		}
	}

	private void OnDropClick(GameObject target, PointerEventData eventData)
	{
		UIManager.HideDropList();
		ExtendFuncHelper.TrySetActive(this.dropTarget, false);
	}

	/// <summary>
	/// The callback runs once and is then cleared, so a later back goes to PanelHallBattle.
	/// </summary>
	public override void OnBack()
	{
		if (PanelRankList.OnBackCallBack != null)
		{
			PanelRankList.OnBackCallBack();
			PanelRankList.OnBackCallBack = null;
		}
		else
		{
			UIManager.ShowPanel<PanelHallBattle>(null, null, false, false);
		}
	}

	public override void OnDestroy()
	{
	}

	/// <summary>
	/// Chooses the view rows from the normal or friend cache for the current type, then fills the
	/// header, the player's own rank and score, the reward hint, the page label and the
	/// type-specific button labels. In friends-only mode HasRankData ignores the page, so the
	/// single friend list is shown whatever num is.
	/// </summary>
	protected void UpdateView()
	{
		int num = PanelRankList.m_iCurPageNum[PanelRankList.m_curRankType];
		if (!PanelRankList.m_bFriendOnly)
		{
			if (!PanelRankList.HasRankData(PanelRankList.m_curRankType, num))
			{
				this.m_lstViewData.Clear();
			}
			else
			{
				// HasRankData has already confirmed this key; the check only guards the lookup.
				if (!PanelRankList.m_dicRankData.ContainsKey(PanelRankList.m_curRankType))
				{
					return;
				}
				Dictionary<int, PanelRankList.ItemList> dictionary = PanelRankList.m_dicRankData[PanelRankList.m_curRankType];
				List<ItemRankData> lstItem = dictionary[num].m_lstItem;
				// The grid is bound to the cached list itself, not a copy.
				this.m_lstViewData = lstItem;
			}
		}
		else if (!PanelRankList.HasRankData(PanelRankList.m_curRankType, num))
		{
			this.m_lstViewData.Clear();
		}
		else
		{
			if (!PanelRankList.m_dicFriendRankData.ContainsKey(PanelRankList.m_curRankType))
			{
				return;
			}
			this.m_lstViewData = PanelRankList.m_dicFriendRankData[PanelRankList.m_curRankType].m_lstItem;
		}
		ConfigRanklistLine ranklistLine = PanelRankList.GetRanklistLine(PanelRankList.m_curRankType);
		this.m_txtValueName.text = ranklistLine.DataName;
		ItemRankData itemRankData = null;
		if (PanelRankList.m_dicMyRankData.ContainsKey(PanelRankList.m_curRankType))
		{
			itemRankData = PanelRankList.m_dicMyRankData[PanelRankList.m_curRankType];
		}
		else
		{
			// With no own-rank entry, a blank record gives queue 0, which is shown as not ranked.
			itemRankData = new ItemRankData();
		}
		if (itemRankData.queue == 0)
		{
			this.m_txtMyQueue.text = "Нету";
		}
		else
		{
			this.m_txtMyQueue.text = "Место:" + itemRankData.queue.ToString() + " Место";
		}
		// For the "ace" board the score shows both val and ext, as "val/ext"; other boards show
		// val alone.
		if (ranklistLine.Name == "ace")
		{
			this.m_txtMyScore.text = string.Concat(new object[]
			{
				" ",
				this.m_txtValueName.text,
				": ",
				itemRankData.val,
				"/",
				itemRankData.ext
			});
		}
		else
		{
			this.m_txtMyScore.text = " " + this.m_txtValueName.text + ": " + itemRankData.val;
		}
		this.SetRewardTextAndImage(ranklistLine, itemRankData.queue);
		// Page text is "current/max" from the mode-specific arrays, e.g. "2/5".
		int num2 = PanelRankList.GetCurPage(PanelRankList.m_curRankType);
		string text = num2.ToString() + "/" + PanelRankList.GetPageMax(PanelRankList.m_curRankType).ToString();
		this.m_dataGrid.Data = this.m_lstViewData.ToArray();
		this.m_txtPageHit.text = text;
		// For the corps board, rows are squads: the labels change and the friends-only toggle is
		// hidden. Other boards show it again.
		if (ranklistLine.Name == "corps")
		{
			this.m_txtRankName.text = "Название";
			this.m_txtAdd.text = "Запрос на вход";
			this.m_txtMy.text = "Мой отряд";
			ExtendFuncHelper.TrySetActive(this.m_goFriendOnly, false);
		}
		else
		{
			this.m_txtRankName.text = "Имя";
			this.m_txtAdd.text = "Добавить";
			this.m_txtMy.text = "Мое место";
			ExtendFuncHelper.TrySetActive(this.m_goFriendOnly, true);
		}
		ConfigRanklistLine configRanklistLine = PanelRankList.m_lstRankListLine[PanelRankList.m_curRankType];
		if (configRanklistLine != null)
		{
			this.m_txtShortInfo.text = configRanklistLine.ShortInfo;
		}
		else
		{
			this.m_txtShortInfo.text = "";
		}
		// Finishes a deferred jump to the player's own row once the page it requested has been
		// loaded.
		if (!PanelRankList.m_bFriendOnly && this.m_setMyPosition)
		{
			this.OnMyPosition(null, null);
		}
	}

	/// <summary>
	/// Picks the reward tier for a rank by scanning BeginRank values from the last tier back and
	/// taking the first one not above the rank. For example, begins [1, 4, 11] and queue 7 skip 11
	/// and match 4, giving tier 1. Only the icon of that tier's first reward item is shown. If the
	/// rank is below every begin value, the method returns after setting the text and leaves the
	/// picture as it was.
	/// </summary>
	private void SetRewardTextAndImage(ConfigRanklistLine line, int queue)
	{
		bool flag = this.m_rewardStartRank.ContainsKey(line.Name);
		if (queue != 0 && flag)
		{
			this.m_isGetReward.text = "Награда за это место";
			List<int> list = this.m_rewardStartRank[line.Name];
			int num = -1;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (queue >= list[i])
				{
					num = i;
					break;
				}
			}
			if (num == -1)
			{
				return;
			}
			List<ConfigRanklistRewardLine> list2 = this.m_rewardData[line.Name];
			ItemInfo[] rewardList = list2[num].RewardList;
			ConfigItemLine item = ItemDataManager.GetItem(rewardList[0].ID);
			ExtendFuncHelper.SetSprite(this.m_rewardPic, ResourceManager.LoadIcon(item.Icon), item.SubType, SetSpriteType.ORIGINAL);
			ExtendFuncHelper.TrySetActive(this.m_rewardPic.gameObject, true);
		}
		else
		{
			ExtendFuncHelper.TrySetActive(this.m_rewardPic.gameObject, false);
			// With rank 0, the text depends on whether this board has any reward tiers at all.
			this.m_isGetReward.text = ((!flag) ? "В этой рейтинге нет призы" : "Пока нет призов");
		}
	}

	/// <summary>
	/// Switching type always leaves friends-only mode and starts at page 1.
	/// </summary>
	private void OnSelectRankTitle(object renderData)
	{
		ItemRankTitleData itemRankTitleData = renderData as ItemRankTitleData;
		PanelRankList.m_curRankType = itemRankTitleData.rank_type;
		PanelRankList.m_bFriendOnly = false;
		this.ResetFriendOnly();
		PanelRankList.RequestData(PanelRankList.m_curRankType, 1);
	}

	/// <summary>
	/// Scrolls the title strip back one group of five titles, selecting the first title of that
	/// group.
	/// </summary>
	protected void OnClkRankTitleLeft(GameObject target, PointerEventData eventData)
	{
		this.page--;
		if (this.page == 0)
		{
			this.m_titleDataGrid.Select(0, false);
			this.m_titleDataGrid.ResetScrollPosition(0, false);
		}
		else
		{
			this.m_titleDataGrid.Select(5 * this.page, false);
			this.m_titleDataGrid.ResetScrollPosition(5 * this.page, false);
		}
	}

	/// <summary>
	/// Advances the title strip by five. When page reaches Count/5, it selects the title at Count
	/// minus Count%5 and scrolls to the end. For example, 12 types give 12/5 = 2, so at page 2 it
	/// selects index 10.
	/// </summary>
	protected void OnClkRankTitleRight(GameObject target, PointerEventData eventData)
	{
		this.page++;
		if (this.page == PanelRankList.m_lstRankListLine.Count / 5)
		{
			this.m_titleDataGrid.Select(PanelRankList.m_lstRankTitle.Count - PanelRankList.m_lstRankListLine.Count % 5, false);
			if (PanelRankList.m_lstRankListLine.Count % 5 == 0)
			{
				this.m_titleDataGrid.ResetScrollPosition(PanelRankList.m_lstRankTitle.Count - 1 - PanelRankList.m_lstRankListLine.Count % 5, false);
			}
			else
			{
				this.m_titleDataGrid.horizonPos = (float)((this.page + 1) * 5) / (float)(PanelRankList.m_lstRankListLine.Count - 1);
			}
		}
		else
		{
			this.m_titleDataGrid.Select(5 * this.page, false);
			this.m_titleDataGrid.ResetScrollPosition(5 * this.page, false);
		}
	}

	/// <summary>
	/// Stops at page 1; otherwise asks for the previous page through the cache.
	/// </summary>
	protected void OnClkPageup(GameObject target, PointerEventData eventData)
	{
		int curPage = PanelRankList.GetCurPage(PanelRankList.m_curRankType);
		if (curPage <= 1)
		{
			return;
		}
		curPage--;
		PanelRankList.RequestData(PanelRankList.m_curRankType, curPage);
	}

	/// <summary>
	/// Stops at the page count last reported for this type and mode.
	/// </summary>
	protected void OnClkPagedown(GameObject target, PointerEventData eventData)
	{
		int curPage = PanelRankList.GetCurPage(PanelRankList.m_curRankType);
		int pageMax = PanelRankList.GetPageMax(PanelRankList.m_curRankType);
		if (curPage >= pageMax)
		{
			return;
		}
		curPage++;
		PanelRankList.RequestData(PanelRankList.m_curRankType, curPage);
	}

	protected void OnClkClose(GameObject target, PointerEventData eventData)
	{
		this.HidePanel();
	}

	/// <summary>
	/// Jumps to the player's own row, computing page = ceil(queue / 30) and row = queue % 30, with
	/// 0 meaning 30. For example, queue 45 is page 2, index 14, and queue 60 is page 2, index 29.
	/// If that page is not cached, the method requests it and sets m_setMyPosition, so UpdateView
	/// calls back here when the data arrives.
	/// </summary>
	protected void OnMyPosition(GameObject target, PointerEventData eventData)
	{
		if (PanelRankList.m_bFriendOnly)
		{
			return;
		}
		if (PanelRankList.m_dicMyRankData.ContainsKey(PanelRankList.m_curRankType))
		{
			ItemRankData itemRankData = PanelRankList.m_dicMyRankData[PanelRankList.m_curRankType];
			if (itemRankData != null)
			{
				if (itemRankData.queue == 0)
				{
					UIManager.ShowTipPanel("К сожалению, вы не попали в рейтинг", null, false, false, false);
					return;
				}
				int num = itemRankData.queue / PanelRankList.NUM_OF_PAGE;
				int num2 = itemRankData.queue % PanelRankList.NUM_OF_PAGE;
				if (num2 > 0)
				{
					num++;
				}
				if (PanelRankList.HasRankData(PanelRankList.m_curRankType, num))
				{
					// Clearing the flag before ShowRankList keeps the UpdateView it triggers from
					// calling this method again.
					if (PanelRankList.m_iCurFndPageNum[PanelRankList.m_curRankType] != num)
					{
						this.m_setMyPosition = false;
						PanelRankList.SetCurPage(PanelRankList.m_curRankType, num);
						PanelRankList.ShowRankList();
					}
					int num3 = itemRankData.queue % PanelRankList.NUM_OF_PAGE;
					if (num3 == 0)
					{
						num3 = PanelRankList.NUM_OF_PAGE;
					}
					this.m_dataGrid.Select(num3 - 1, false);
					this.m_dataGrid.ResetScrollPosition(num3 - 1, false);
				}
				else
				{
					PanelRankList.SendMsgToGetData(PanelRankList.m_curRankType, num);
					this.m_setMyPosition = true;
				}
			}
		}
	}

	/// <summary>
	/// Jumps to the top row of page 1, fetching page 1 first if it is not cached. Does nothing in
	/// friends-only mode.
	/// </summary>
	protected void OnSelectFirst(GameObject target, PointerEventData eventData)
	{
		if (PanelRankList.m_bFriendOnly)
		{
			return;
		}
		int curPage = PanelRankList.GetCurPage(PanelRankList.m_curRankType);
		if (curPage == 1)
		{
			this.m_dataGrid.ResetScrollPosition(0, false);
			this.m_dataGrid.Select(0, false);
			return;
		}
		if (!PanelRankList.HasRankData(PanelRankList.m_curRankType, 1))
		{
			PanelRankList.SendMsgToGetData(PanelRankList.m_curRankType, 1);
			return;
		}
		PanelRankList.SetCurPage(PanelRankList.m_curRankType, 1);
		PanelRankList.ShowRankList();
		this.m_dataGrid.ResetScrollPosition(0, false);
	}

	/// <summary>
	/// For the corps board, this sends a squad view request, answered through Toc_corps_view_info.
	/// Otherwise it opens the selected player's info, except for the player's own row.
	/// </summary>
	protected void OnLookUp(GameObject target, PointerEventData eventData)
	{
		ItemRankData itemRankData = this.m_dataGrid.SelectedData<ItemRankData>();
		ConfigRanklistLine ranklistLine = PanelRankList.GetRanklistLine(PanelRankList.m_curRankType);
		if (ranklistLine.Name == "corps")
		{
			if (itemRankData == null)
			{
				UIManager.ShowTipPanel("Выберите отряд", null, false, false, false);
				return;
			}
			tos_corps_view_info tos2 = new tos_corps_view_info();
			tos2.corps_id = itemRankData.id;
			NetLayer.Send(tos2);
		}
		else
		{
			if (itemRankData == null)
			{
				UIManager.ShowTipPanel("Выберите игрока", null, false, false, false);
				return;
			}
			if (itemRankData.id == PlayerSystem.roleId)
			{
				return;
			}
			PlayerFriendData.ViewPlayer(itemRankData.id);
		}
	}

	/// <summary>
	/// Opens the squad view popup with the server's reply.
	/// </summary>
	private void Toc_corps_view_info(toc_corps_view_info proto)
	{
		UIManager.PopPanel<PanelCorpsView>(new object[]
		{
			proto
		}, true, this, LayerType.POP, 0.75f);
	}

	/// <summary>
	/// Opens the player info popup only if one is not already showing, passing the current content
	/// panel with the reply.
	/// </summary>
	private void Toc_player_view_player(toc_player_view_player data)
	{
		if (!UIManager.IsOpen<PanelMainPlayerInfo>())
		{
			UIManager.PopPanel<PanelMainPlayerInfo>(new object[]
			{
				data,
				UIManager.CurContentPanel
			}, true, this, LayerType.Chat, 0.75f);
		}
	}

	/// <summary>
	/// Shows the type's long description, turning literal backslash-n pairs from config into real
	/// line breaks.
	/// </summary>
	private void OnExplain(GameObject target, PointerEventData eventData)
	{
		string text = "";
		string text2 = "";
		ConfigRanklistLine ranklistLine = PanelRankList.m_lstRankListLine[PanelRankList.m_curRankType];
		if (ranklistLine != null)
		{
			text = ranklistLine.LongInfo;
		}
		text2 = text.Replace("\\n", "\n");
		UIManager.ShowTipMulTextPanel(text2, null, 610f, 440f, 0f, 0f, false);
	}

	/// <summary>
	/// For the corps board, this sends a request to join the selected squad, refused while the
	/// player is already in one. Otherwise it adds the selected player as a friend. The player's
	/// own row is ignored, and in friends-only mode every row is already a friend, so only a tip is
	/// shown.
	/// </summary>
	protected void OnAddFriend(GameObject target, PointerEventData eventData)
	{
		ItemRankData itemRankData = this.m_dataGrid.SelectedData<ItemRankData>();
		ConfigRanklistLine ranklistLine = PanelRankList.GetRanklistLine(PanelRankList.m_curRankType);
		if (ranklistLine.Name == "corps")
		{
			if (itemRankData == null)
			{
				TipsManager.Instance.showTips("Выберите отряд", default(Vector4), default(Vector2), 3);
				return;
			}
			if (CorpsDataManager.IsJoinCorps())
			{
				TipsManager.Instance.showTips("Сначала покиньте отряд", default(Vector4), default(Vector2), 3);
				return;
			}
			NetLayer.Send(new tos_corps_apply_enter
			{
				corps_id = itemRankData.id
			});
			TipsManager.Instance.showTips("Запрос отправлен!", default(Vector4), default(Vector2), 3);
		}
		else
		{
			if (itemRankData == null)
			{
				UIManager.ShowTipPanel("Выберите игрока", null, false, false, false);
				return;
			}
			if (itemRankData.id == PlayerSystem.roleId)
			{
				return;
			}
			if (PanelRankList.m_bFriendOnly)
			{
				UIManager.ShowTipPanel("Игрок уже есть в вашем списке друзей!", null, false, false, false);
				return;
			}
			PlayerFriendData.AddFriend(itemRankData.id);
		}
	}

	/// <summary>
	/// Keeps the toggle's state and caption in step with m_bFriendOnly; call it after every change
	/// to the flag.
	/// </summary>
	protected void ResetFriendOnly()
	{
		if (PanelRankList.m_bFriendOnly)
		{
			this.m_goFriendOnly.GetComponent<Toggle>().isOn = true;
			this.m_txtFriendOnly.text = "Смотреть все";
		}
		else
		{
			this.m_goFriendOnly.GetComponent<Toggle>().isOn = false;
			this.m_txtFriendOnly.text = "Смотреть только друзей";
		}
	}

	/// <summary>
	/// Flips the mode and reloads page 1 from the newly active cache or from the server.
	/// </summary>
	protected void OnFriendOnly(GameObject target, PointerEventData eventData)
	{
		PanelRankList.m_bFriendOnly = !PanelRankList.m_bFriendOnly;
		this.ResetFriendOnly();
		PanelRankList.RequestData(PanelRankList.m_curRankType, 1);
	}

	/// <summary>
	/// Single entry point for showing a page: a cache hit sets the page and redraws now, and a miss
	/// sends a request whose handler sets the page on arrival.
	/// </summary>
	public static void RequestData(int eType, int iPage)
	{
		if (PanelRankList.HasRankData(eType, iPage))
		{
			PanelRankList.SetCurPage(eType, iPage);
			PanelRankList.ShowRankList();
			return;
		}
		PanelRankList.SendMsgToGetData(eType, iPage);
	}

	/// <summary>
	/// A mask of 0 picks NEW_RANKLIST for level 15 or below and NORMAL_RANKLIST above. The type
	/// list and page arrays are built only when the title list is empty, so a different mask has no
	/// effect until OnHide has cleared it. Own ranks are requested whenever none are cached.
	/// </summary>
	private static void InitRankInfo(int rankMask = 0)
	{
		RoleData roleData = PlayerSystem.roleData;
		if (rankMask == 0)
		{
			rankMask = ((roleData.level <= 15) ? 1 : 2);
		}
		if (PanelRankList.m_lstRankTitle.Count == 0)
		{
			ConfigRanklist config = ConfigManager.GetConfig<ConfigRanklist>();
			int num = 0;
			for (int i = 0; i < config.m_dataArr.Length; i++)
			{
				if ((config.m_dataArr[i].Special & rankMask) != 0)
				{
					PanelRankList.m_lstRankName.Add(config.m_dataArr[i].Name);
					PanelRankList.m_lstRankListLine.Add(config.m_dataArr[i]);
					// rank_type is the position in the filtered list, not the config row index,
					// and it is the index used by every cache and page array.
					PanelRankList.m_lstRankTitle.Add(new ItemRankTitleData
					{
						rank_type = num
					});
					num++;
				}
			}
			PanelRankList.m_arrPageNumMax = new int[PanelRankList.m_lstRankName.Count];
			PanelRankList.m_arrFriendPageNumMax = new int[PanelRankList.m_lstRankName.Count];
			PanelRankList.m_iCurPageNum = new int[PanelRankList.m_lstRankName.Count];
			PanelRankList.m_iCurFndPageNum = new int[PanelRankList.m_lstRankName.Count];
		}
		if (PanelRankList.m_dicMyRankData.Count == 0)
		{
			tos_player_my_ranks msg = new tos_player_my_ranks();
			NetLayer.Send(msg);
		}
	}

	/// <summary>
	/// Fetches page 1 of the first type; the panel itself opens from the response handler through
	/// ShowRankList.
	/// </summary>
	public static void OpenPanel(int rankMask = 0)
	{
		PanelRankList.InitRankInfo(rankMask);
		PanelRankList.SendMsgToGetData(0, 1);
	}

	private static void SetCurPage(int eType, int iPage)
	{
		if (!PanelRankList.m_bFriendOnly)
		{
			PanelRankList.m_iCurPageNum[eType] = iPage;
		}
		else
		{
			PanelRankList.m_iCurFndPageNum[eType] = iPage;
		}
	}

	private static int GetCurPage(int eType)
	{
		if (!PanelRankList.m_bFriendOnly)
		{
			return PanelRankList.m_iCurPageNum[eType];
		}
		return PanelRankList.m_iCurFndPageNum[eType];
	}

	private static int GetPageMax(int eType)
	{
		if (!PanelRankList.m_bFriendOnly)
		{
			return PanelRankList.m_arrPageNumMax[eType];
		}
		return PanelRankList.m_arrFriendPageNumMax[eType];
	}

	/// <summary>
	/// The friend request carries no page, since its reply holds the whole friend list for that
	/// type.
	/// </summary>
	private static void SendMsgToGetData(int eType, int iPage)
	{
		if (!PanelRankList.m_bFriendOnly)
		{
			NetLayer.Send(new tos_player_rank_list
			{
				name = PanelRankList.m_lstRankName[eType],
				page = iPage
			});
		}
		else
		{
			NetLayer.Send(new tos_player_friend_ranklist
			{
				name = PanelRankList.m_lstRankName[eType]
			});
		}
	}

	/// <summary>
	/// A page is a hit only if it exists, its 60-second timer has not run out and it holds at least
	/// one row. In friends-only mode iPage is ignored and the single friend list is checked.
	/// </summary>
	public static bool HasRankData(int eType, int iPage)
	{
		if (!PanelRankList.m_bFriendOnly)
		{
			if (!PanelRankList.m_dicRankData.ContainsKey(eType))
			{
				return false;
			}
			Dictionary<int, PanelRankList.ItemList> dictionary = PanelRankList.m_dicRankData[eType];
			if (!dictionary.ContainsKey(iPage))
			{
				return false;
			}
			PanelRankList.ItemList itemList = dictionary[iPage];
			if (itemList.m_fTime <= 0f)
			{
				return false;
			}
			if (itemList.m_lstItem.Count <= 0)
			{
				return false;
			}
		}
		else
		{
			if (!PanelRankList.m_dicFriendRankData.ContainsKey(eType))
			{
				return false;
			}
			PanelRankList.ItemList itemList2 = PanelRankList.m_dicFriendRankData[eType];
			if (itemList2.m_fTime <= 0f)
			{
				return false;
			}
			List<ItemRankData> lstItem = itemList2.m_lstItem;
			if (lstItem.Count == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Handles a page of a full leaderboard, found by name in the filtered list; names not listed
	/// are dropped. The page count is ceil(size / 30), so 61 rows give 3 pages. A reused page entry
	/// is cleared and refilled in place, and its timer is reset.
	/// </summary>
	private static void Toc_player_rank_list(toc_player_rank_list proto)
	{
		int num = PanelRankList.m_lstRankName.IndexOf(proto.name);
		if (num <= -1)
		{
			return;
		}
		int num2 = proto.size / PanelRankList.NUM_OF_PAGE;
		if (proto.size % PanelRankList.NUM_OF_PAGE > 0)
		{
			num2++;
		}
		PanelRankList.m_arrPageNumMax[num] = num2;
		int num3 = proto.page;
		int num4 = num;
		List<ItemRankData> list = null;
		Dictionary<int, PanelRankList.ItemList> dictionary;
		if (PanelRankList.m_dicRankData.ContainsKey(num4))
		{
			dictionary = PanelRankList.m_dicRankData[num4];
			if (dictionary.ContainsKey(num3))
			{
				list = dictionary[num3].m_lstItem;
			}
			else
			{
				list = new List<ItemRankData>();
				dictionary[num3] = new PanelRankList.ItemList
				{
					m_lstItem = list
				};
			}
			dictionary[num3].m_fTime = PanelRankList.UPDATE_TIME;
		}
		else
		{
			dictionary = new Dictionary<int, PanelRankList.ItemList>();
			PanelRankList.m_dicRankData[num4] = dictionary;
			dictionary[num3] = new PanelRankList.ItemList();
			list = new List<ItemRankData>();
			dictionary[num3].m_lstItem = list;
			dictionary[num3].m_fTime = PanelRankList.UPDATE_TIME;
		}
		list.Clear();
		int num5 = (num3 - 1) * PanelRankList.NUM_OF_PAGE;
		for (int i = 0; i < proto.list.Length; i++)
		{
			ItemRankData itemRankData = new ItemRankData();
			itemRankData.id = proto.list[i].id;
			itemRankData.name = proto.list[i].name;
			itemRankData.corps_name = proto.list[i].corps_name;
			itemRankData.val = proto.list[i].val;
			itemRankData.ext = proto.list[i].ext;
			// Rank is derived from page position: page 3, row index 0 gives (3-1)*30 + 0 + 1 = 61.
			itemRankData.queue = num5 + i + 1;
			list.Add(itemRankData);
		}
		if (list.Count > 0)
		{
			// The page number is stored under m_curRankType and in the array for the current mode;
			// an empty page leaves the current page unchanged.
			PanelRankList.SetCurPage(PanelRankList.m_curRankType, num3);
		}
		PanelRankList.ShowRankList();
	}

	/// <summary>
	/// Handles the whole friend list for a board. Page max comes from the list length, while the
	/// list is stored under m_curRankType rather than the index looked up from the name. Rows keep
	/// the server's rank and are sorted by it in ascending order.
	/// </summary>
	private static void Toc_player_friend_ranklist(toc_player_friend_ranklist proto)
	{
		int num = PanelRankList.m_lstRankName.IndexOf(proto.name);
		if (num <= -1)
		{
			return;
		}
		int num2 = proto.list.Length / PanelRankList.NUM_OF_PAGE;
		if (proto.list.Length % PanelRankList.NUM_OF_PAGE > 0)
		{
			num2++;
		}
		PanelRankList.m_arrFriendPageNumMax[num] = num2;
		List<ItemRankData> list = null;
		if (PanelRankList.m_dicFriendRankData.ContainsKey(PanelRankList.m_curRankType))
		{
			list = PanelRankList.m_dicFriendRankData[PanelRankList.m_curRankType].m_lstItem;
			PanelRankList.m_dicFriendRankData[PanelRankList.m_curRankType].m_fTime = PanelRankList.UPDATE_TIME;
		}
		else
		{
			list = new List<ItemRankData>();
			PanelRankList.ItemList itemList = new PanelRankList.ItemList();
			PanelRankList.m_dicFriendRankData[PanelRankList.m_curRankType] = itemList;
			itemList.m_lstItem = list;
			itemList.m_fTime = PanelRankList.UPDATE_TIME;
		}
		list.Clear();
		for (int i = 0; i < proto.list.Length; i++)
		{
			ItemRankData itemRankData = new ItemRankData();
			itemRankData.id = proto.list[i].id;
			itemRankData.name = proto.list[i].name;
			itemRankData.corps_name = proto.list[i].corps_name;
			itemRankData.val = proto.list[i].val;
			itemRankData.ext = proto.list[i].ext;
			itemRankData.queue = proto.list[i].rank;
			list.Add(itemRankData);
		}
		list.Sort((ItemRankData x, ItemRankData y) => x.queue - y.queue);
		if (list.Count > 0)
		{
			PanelRankList.SetCurPage(PanelRankList.m_curRankType, 1);
		}
		PanelRankList.ShowRankList();
	}

	/// <summary>
	/// Stores the player's own rank for each listed board; names not in the filtered list are
	/// skipped.
	/// </summary>
	private static void Toc_player_my_ranks(toc_player_my_ranks proto)
	{
		for (int i = 0; i < proto.ranks.Length; i++)
		{
			int num = PanelRankList.m_lstRankName.IndexOf(proto.ranks[i].name);
			if (num > -1)
			{
				ItemRankData itemRankData = new ItemRankData();
				itemRankData.queue = proto.ranks[i].rank;
				itemRankData.val = proto.ranks[i].val;
				itemRankData.ext = proto.ranks[i].ext;
				PanelRankList.m_dicMyRankData[num] = itemRankData;
			}
		}
	}

	/// <summary>
	/// Redraws the open panel; when closed, opens it only while PanelHallBattle or PanelTeam is
	/// open.
	/// </summary>
	private static void ShowRankList()
	{
		if (UIManager.IsOpen<PanelRankList>())
		{
			UIManager.GetPanel<PanelRankList>().UpdateView();
		}
		else if (PanelRankList.CanShowRankList())
		{
			UIManager.ShowPanel<PanelRankList>(null, null, false, false);
		}
	}

	private static bool CanShowRankList()
	{
		return UIManager.IsOpen<PanelHallBattle>() || UIManager.IsOpen<PanelTeam>();
	}

	/// <summary>
	/// One cached page: its rows and the seconds left before HasRankData treats it as stale.
	/// </summary>
	private class ItemList
	{
		public List<ItemRankData> m_lstItem;

		public float m_fTime;
	}
}
