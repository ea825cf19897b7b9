/*
 * Shows a mission reward popup. Init makes the hidden reward_item_0 object the row template of a
 * DataGrid and creates the completion effect. OnShow reads an ItemInfo array from the panel
 * parameters and filters it through GetItems. It then plays the effect and the award sound and
 * binds the filtered items to the grid. The sure button only hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

public class PanelMissionComplete : BasePanel
{
	private DataGrid m_itemGroup;
	private GameObject m_rewardItem0;
	private UIEffect m_effect;
	private ItemInfo[] m_itemList;

	public PanelMissionComplete()
	{
		SetPanelPrefabPath("UI/Mission/PanelMissionComplete");

		AddPreLoadRes("UI/Mission/PanelMissionComplete", EResType.UI, 0);
		AddPreLoadRes("Atlas/Activity", EResType.Atlas, 0);
		AddPreLoadRes("Atlas/Icon", EResType.Atlas, 0);
		AddPreLoadRes("Atlas/Common", EResType.Atlas, 0);
	}

	public override void Init()
	{
		m_rewardItem0 = m_tran.Find("Icon/itemGroup/reward_item_0").gameObject;
		ExtendFuncHelper.TrySetActive(m_rewardItem0, false);
		m_itemGroup = m_rewardItem0.transform.parent.gameObject.AddComponent<DataGrid>();
		m_itemGroup.SetItemRender(m_rewardItem0, typeof(MissionRewardItemRender));

		m_effect = UIEffect.ShowEffectBefore(m_tran.Find("Icon"), "UI_renwuwancheng_01", true);
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("Icon/sure")).onPointerClick += OnSureClick;
	}

	void OnSureClick(GameObject target, PointerEventData eventData)
	{
		HidePanel();
	}

	public override void Update()
	{
	}

	public override void OnBack()
	{
	}

	public override void OnDestroy()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnShow()
	{
		// Without parameters there is nothing to show, so the panel closes at once.
		if (!HasParams())
		{
			HidePanel();
			return;
		}

		// The parameters are cast through object to ItemInfo[], so they must be an item array or
		// the cast throws.
		m_itemList = GetItems((ItemInfo[])(object)m_params);

		m_effect.Play(false);
		m_itemGroup.Data = m_itemList;
		AudioManager.PlayUISound("award", true);
	}

    /// <summary>
    /// Keeps every item in order, except that items whose configured type is the corps type are
    /// kept only while the player has joined a corps; three items with one corps item give three
    /// entries in a corps and two outside.
    /// </summary>
    public static ItemInfo[] GetItems(ItemInfo[] items)
    {
        List<ItemInfo> temItems = new List<ItemInfo>();
        for (int i = 0; i < items.Length; i++)
        {
            ConfigItemLine item = ItemDataManager.GetItem(items[i].ID);
            if (item.Type == GameConst.ITEM_TYPE_CORPS)
            {
                if (CorpsDataManager.IsJoinCorps())
                {
                    temItems.Add(items[i]);
                }
            }
            else
            {
                temItems.Add(items[i]);
            }
        }
        return temItems.ToArray();
    }
}
