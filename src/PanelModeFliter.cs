/*
 * Lets the user pick one game mode, or all modes, and hands the choice to m_callBack on confirm.
 * OnShow takes an optional preselected rule type from its first parameter and then rebuilds the
 * grid. Normal-class rules are sorted by ModeSort and padded with nulls to 15 slots, and
 * special-class rules follow them. Picking a grid item records its type. The all-mode toggle
 * clears the choice to an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelModeFliter : BasePanel
{
	private enum ModeClass
	{
		Nomarl,
		Special
	}

	private GameObject m_modeClone;

	private Transform m_goNormalLayout;

	private DataGrid m_dataGrid;

	private Toggle m_allmode;

	private string m_strModeName;

	public Action<string> m_callBack;

	public PanelModeFliter()
	{
		SetPanelPrefabPath("UI/Room/PanelModeFliter");
		AddPreLoadRes("UI/Room/PanelModeFliter", EResType.UI);
	}

	public override void Init()
	{
		m_modeClone = m_tran.Find("frame/copeitem").gameObject;
		m_goNormalLayout = m_tran.Find("frame/normalgridlayout");
		m_dataGrid = m_goNormalLayout.gameObject.AddComponent<DataGrid>();
		m_dataGrid.SetItemRender(m_modeClone, typeof(ItemModeRender));
		m_dataGrid.autoSelectFirst = false;
		m_dataGrid.onItemSelected += OnSelectMode;
		m_allmode = m_tran.Find("frame/allmode").GetComponent<Toggle>();
		// Sharing the grid's toggle group makes the all-mode toggle and the mode items mutually
		// exclusive.
		m_allmode.group = m_dataGrid.GetComponent<ToggleGroup>();
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("frame/ButtonSure")).onPointerClick += OnClickConfirmMode;
		UGUIClickHandler.Get(m_allmode.gameObject).onPointerClick += delegate
		{
			m_strModeName = "";
		};
	}

	public override void OnShow()
	{
		if (HasParams())
		{
			m_strModeName = m_params[0] as string;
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

	private void UpdateModeToggles()
	{
		List<ConfigGameRuleLine> list = new List<ConfigGameRuleLine>();
		List<ConfigGameRuleLine> list2 = new List<ConfigGameRuleLine>();
		foreach (ConfigGameRuleLine item in ConfigManager.GetConfig<ConfigGameRule>().m_dataArr)
		{
			if (item.IsShow(null, RoomModel.ChannelId))
			{
				if (item.Mode_Class == 0)
				{
					list.Add(item);
				}
				else if (item.Mode_Class == 1)
				{
					list2.Add(item);
				}
			}
		}
		list.Sort(sortMode);
		// This pads the normal modes to 15 slots so that special modes start at index 15. For
		// example, 11 normal modes get 4 nulls. With more than 15 normal modes, num is negative
		// and nothing is added.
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
		// A remembered type that is empty or not among the shown rules falls back to all modes
		// with an empty name.
		if (!flag)
		{
			m_strModeName = "";
			m_allmode.isOn = true;
		}
	}

	/// <summary>
	/// Sorts ascending by ModeSort. Equal values compare as 0, and List.Sort is unstable, so the
	/// order among ties is not fixed.
	/// </summary>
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
		// Padding slots carry null and leave the previous choice in place.
		ConfigGameRuleLine configGameRuleLine = renderData as ConfigGameRuleLine;
		if (configGameRuleLine != null)
		{
			m_strModeName = configGameRuleLine.Type;
		}
	}

	private void OnClickConfirmMode(GameObject target, PointerEventData eventData)
	{
		HidePanel();
		if (m_callBack != null)
		{
			// The callback is cleared before it is invoked, so each assignment fires at most once.
			// A caller must set m_callBack again before the next confirm.
			Action<string> callBack = m_callBack;
			m_callBack = null;
			callBack(m_strModeName);
		}
	}
}
