/*
 * Lets the user pick a set of game modes to remember and stores the confirmed rule types in the
 * static m_rememberModeName. OnShow reads positional parameters: mode type, player count, level
 * count and host max level. It then builds the grid like the filter panel, with sorted normal
 * rules padded to 15 slots followed by special rules. The grid is multi-select with click events
 * off, and the all-mode toggle passes its state to ShowSelectedMultiData. Picking a mode records
 * its type, may look up the player's top survival level, and broadcasts the pick when a level
 * count is set. Confirm needs at least one selected mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelModeRemember : BasePanel
{
	private enum ModeClass
	{
		Nomarl,
		Special
	}

	/// <summary>
	/// Starts empty. Each successful confirm replaces it with a new array rather than merging.
	/// </summary>
	public static string[] m_rememberModeName = new string[0];

	private GameObject m_modeClone;

	private GameObject m_goSpeciaMode;

	private Transform m_tranNormalLayout;

	private DataGrid m_dataGrid;

	private Text m_text;

	private GameObject m_tips;

	private string m_strModeName;

	private string m_strPeopleNum;

	private string m_strLevelNum;

	/// <summary>
	/// Holds an int despite its prefix: the top survival level for the picked mode, or 0 when no
	/// entry matches.
	/// </summary>
	private int m_strLevelHostMaxNum;

	/// <summary>
	/// This is true only until the first UpdateModeToggles call, so ShowSelectedMultiData(true)
	/// runs once per panel instance rather than on every show.
	/// </summary>
	private bool isShowAllMode = true;

	private Image m_SportsModelImg;

	private Toggle m_allModeToggle;

	public PanelModeRemember()
	{
		SetPanelPrefabPath("UI/Room/PanelModeRemember");
		AddPreLoadRes("UI/Room/PanelModeRemember", EResType.UI);
		AddPreLoadRes("Atlas/Room", EResType.Atlas);
	}

	public override void Init()
	{
		m_modeClone = m_tran.Find("frame/copeitem").gameObject;
		m_goSpeciaMode = m_tran.Find("frame/speciamode").gameObject;
		m_tranNormalLayout = m_tran.Find("frame/normalgridlayout");
		m_SportsModelImg = m_tran.Find("frame/normalmode").gameObject.GetComponent<Image>();
		m_dataGrid = m_tranNormalLayout.gameObject.AddComponent<DataGrid>();
		m_dataGrid.SetItemRender(m_modeClone, typeof(ItemModeRender));
		m_dataGrid.autoSelectFirst = false;
		m_dataGrid.useClickEvent = false;
		m_dataGrid.onItemSelected += OnSelectMode;
		m_allModeToggle = m_tran.Find("frame/allMode").GetComponent<Toggle>();
		m_allModeToggle.isOn = true;
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("frame/ButtonSure")).onPointerClick += OnClickConfirmMode;
		UGUIClickHandler.Get(m_tran.Find("frame/allMode").gameObject).onPointerClick += OnClickAllModeToggle;
	}

	public override void OnShow()
	{
		if (HasParams())
		{
			// Each parameter is optional by position, and the casts throw if one has another type.
			// For example, {"killall","8"} leaves the level count null and the host max at 0.
			// Without parameters, the values from the previous show remain.
			m_strModeName = ((m_params.Length <= 0) ? "" : ((string)m_params[0]));
			m_strPeopleNum = ((m_params.Length <= 1) ? null : ((string)m_params[1]));
			m_strLevelNum = ((m_params.Length <= 2) ? null : ((string)m_params[2]));
			m_strLevelHostMaxNum = ((m_params.Length <= 3) ? 0 : ((int)m_params[3]));
		}
		// A null level count shows the special-mode group and the sports-mode art.
		ExtendFuncHelper.TrySetActive(m_goSpeciaMode, m_strLevelNum == null);
		if (m_strLevelNum == null)
		{
			ExtendFuncHelper.SetSprite(m_SportsModelImg, ResourceManager.LoadSprite("Room", "SportsModel"));
		}
		else
		{
			ExtendFuncHelper.SetSprite(m_SportsModelImg, ResourceManager.LoadSprite("Room", "commommode"));
		}
		UpdateModeToggles();
	}

	public override void OnHide()
	{
	}

	public override void OnDestroy()
	{
	}

	public override void Update()
	{
	}

	public override void OnBack()
	{
	}

	/// <summary>
	/// Among rules that share the current mode's ParentGameRule, excluding the parent itself and
	/// rules unusable on this channel, this picks the one with the smallest AllPlayersMax that fits
	/// m_strPeopleNum. With maxima 4, 8 and 16, 10 players pick 16, 20 players pick 16 (the
	/// largest), and 3 players pick 4. A mode without a parent returns early.
	/// </summary>
	private void UpdateTypeByPlayerCount()
	{
		ConfigGameRule config = ConfigManager.GetConfig<ConfigGameRule>();
		ConfigGameRuleLine[] m_dataArr = config.m_dataArr;
		ConfigGameRuleLine configGameRuleLine = config.GetLine(m_strModeName);
		if (configGameRuleLine == null || string.IsNullOrEmpty(configGameRuleLine.ParentGameRule))
		{
			return;
		}
		string ParentGameRule = configGameRuleLine.ParentGameRule;
		List<ConfigGameRuleLine> list = new List<ConfigGameRuleLine>();
		for (int i = 0; i < m_dataArr.Length; i++)
		{
			if (!(m_dataArr[i].ParentGameRule != ParentGameRule) && !(m_dataArr[i].Type == ParentGameRule) && m_dataArr[i].IsCanUse(null, RoomModel.ChannelId))
			{
				list.Add(m_dataArr[i]);
			}
		}
		// Needs a numeric people count, because int.Parse throws on null or non-numeric text.
		int num = int.Parse(m_strPeopleNum);
		list.Sort((ConfigGameRuleLine a, ConfigGameRuleLine b) => a.AllPlayersMax().CompareTo(b.AllPlayersMax()));
		// Indexing the last and first entries requires at least one matching sibling rule.
		if (num > list[list.Count - 1].AllPlayersMax())
		{
			m_strModeName = list[list.Count - 1].Type;
		}
		else if (num <= list[0].AllPlayersMax())
		{
			m_strModeName = list[0].Type;
		}
		else
		{
			for (int j = 0; j < list.Count - 1; j++)
			{
				if (num > list[j].AllPlayersMax() && num <= list[j + 1].AllPlayersMax())
				{
					m_strModeName = list[j + 1].Type;
					break;
				}
			}
		}
		Logger.Log("替换的模式为：{0}    人数为：{1}", m_strModeName, m_strPeopleNum);
	}

	private void UpdateModeToggles()
	{
		List<ConfigGameRuleLine> list = new List<ConfigGameRuleLine>();
		List<ConfigGameRuleLine> list2 = new List<ConfigGameRuleLine>();
		ConfigGameRule config = ConfigManager.GetConfig<ConfigGameRule>();
		// When the "killall" rule has a parent, that parent's type replaces the preselected name
		// from OnShow before the grid is built.
		ConfigGameRuleLine line = config.GetLine("killall");
		if (line != null && !string.IsNullOrEmpty(line.ParentGameRule))
		{
			m_strModeName = line.ParentGameRule;
		}
		foreach (ConfigGameRuleLine item2 in config.m_dataArr)
		{
			if (item2.IsShow(null, RoomModel.ChannelId))
			{
				if (item2.Mode_Class == 0)
				{
					list.Add(item2);
				}
				else if (item2.Mode_Class == 1)
				{
					list2.Add(item2);
				}
			}
		}
		list.Sort(sortMode);
		int num = 15 - list.Count;
		for (int i = 0; i < num; i++)
		{
			list.Add(null);
		}
		list2.Sort(sortMode);
		list.AddRange(list2);
		m_dataGrid.Data = list.ToArray();
		bool flag = false;
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j] != null && list[j].Type == m_strModeName)
			{
				flag = true;
				m_dataGrid.Select(j);
				break;
			}
		}
		// An unmatched name is cleared. Unlike the filter panel, the all-mode toggle is not forced
		// on here.
		if (!flag)
		{
			m_strModeName = "";
		}
		if (isShowAllMode)
		{
			m_dataGrid.ShowSelectedMultiData(true);
			isShowAllMode = false;
		}
	}

	private int sortMode(ConfigGameRuleLine a, ConfigGameRuleLine b)
	{
		if (a.ModeSort > b.ModeSort)
		{
			return 1;
		}
		if (a.ModeSort == b.ModeSort)
		{
			return 0;
		}
		return -1;
	}

	private void OnSelectMode(object renderData)
	{
		ConfigGameRuleLine configGameRuleLine = renderData as ConfigGameRuleLine;
		if (configGameRuleLine == null)
		{
			return;
		}
		m_strModeName = configGameRuleLine.Type;
		// For survival-tagged modes with a level count, the host max level is reset and then taken
		// from the player's survival entry of the same type. It stays 0 if no entry matches.
		if (configGameRuleLine.CheckGameTags("survivalMode") && m_strLevelNum != null)
		{
			m_strLevelHostMaxNum = 0;
			p_survival_type_data[] types_data = PlayerSystem.survival_data.types_data;
			foreach (p_survival_type_data p_survival_type_data in types_data)
			{
				if (p_survival_type_data.type == m_strModeName)
				{
					m_strLevelHostMaxNum = p_survival_type_data.top_level;
					break;
				}
			}
		}
		// The pick is broadcast only when a level count was given, carrying the mode type and the
		// level count.
		if (m_strLevelNum != null)
		{
			GameDispatcher.Dispatch("ui_room_mode_selected", m_strModeName, m_strLevelNum);
		}
	}

	private void OnClickAllModeToggle(GameObject target, PointerEventData eventData)
	{
		if (!m_allModeToggle.isOn)
		{
			m_dataGrid.ShowSelectedMultiData(false);
		}
		else
		{
			m_dataGrid.ShowSelectedMultiData(true);
		}
	}

	private void OnClickConfirmMode(GameObject target, PointerEventData eventData)
	{
		// Collects each selected rule's type in the order the grid returns them.
		List<ConfigGameRuleLine> list = m_dataGrid.SelectedMultiData<ConfigGameRuleLine>();
		int num = 0;
		string[] array = new string[list.Count];
		foreach (ConfigGameRuleLine item in list)
		{
			array[num] = item.Type;
			num++;
		}
		// An empty selection shows a tip and keeps the panel open, leaving the remembered list
		// unchanged.
		if (array.Length < 1)
		{
			TipsManager.Instance.showTips("Выбери не менее 1 режим для сохранения", default(Vector4), default(Vector2), 3);
		}
		else
		{
			m_rememberModeName = array;
			HidePanel();
		}
	}
}
