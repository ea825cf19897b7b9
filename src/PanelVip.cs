/*
 * Builds the VIP screen. VipToolbar shows the player's level icon, the progress toward the next
 * level and a button whose target depends on the host panel. PanelVip pages through VIP levels
 * with a PageChanger, and each page fills a two-row list: one row for the level's description and
 * one for its weekly gift items. The toolbar and the current page are refreshed on show and
 * whenever "mainplayer_info_change" fires.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// SetGo must run before UpdateView, because UpdateView uses the child references it looks up.
/// </summary>
public class VipToolbar
{
	private GameObject m_go = null;
	private BasePanel m_parent = null;
	private Button m_goBtn = null;
	private Text m_tips = null;
	private Text m_goBtnTxt = null;
	private Image m_vipLvl = null;
	private Image m_progress = null;

	public void SetGo(GameObject go, BasePanel parent)
	{
		m_parent = parent;

		m_go = go;
		Transform trans = go.transform;
		m_goBtn = trans.Find("BtnGo").GetComponent<Button>();
		m_tips = trans.Find("Text").GetComponent<Text>();
		m_vipLvl = trans.Find("Vip/Lvl").GetComponent<Image>();
		m_goBtnTxt = trans.Find("BtnGo/Text").GetComponent<Text>();
		m_progress = trans.Find("Progress").GetComponent<Image>();

		// The label is chosen by the host's exact runtime type, so a subclass of PanelRecharge
		// gets the other label.
		if (m_parent.GetType() == typeof(PanelRecharge))//充值->贵族按钮：贵族奖励
		{
			m_goBtnTxt.text = "Бонус Аристократии";
		}
		else //其他按钮：充值
		{
			m_goBtnTxt.text = "Пополни";
		}
		// The type is checked again at click time, and every branch hides the host first. A
		// recharge host opens PanelVip under PanelRechargeMember, a PanelVipReward host opens
		// recharge through SceneManager, and any other host opens PanelRecharge.
		UGUIClickHandler.Get(m_goBtn.gameObject).onPointerClick += (target, eventData) =>
		{
			if (m_parent.GetType() == typeof(PanelRecharge))//充值->贵族按钮：跳到贵族界面
			{
				parent.HidePanel();
				UIManager.PopPanel<PanelVip>(null, false, UIManager.GetPanel<PanelRechargeMember>());
			}
			else if (m_parent.GetType() == typeof(PanelVipReward))//贵族奖励->充值按钮： 跳出充值界面
			{
                parent.HidePanel();
                SceneManager.singleton.OpenRecharge();
			}
			else  //贵族->充值按钮:跳到充值界面
			{
				parent.HidePanel();
				UIManager.PopPanel<PanelRecharge>(null, false, null);
			}
		};
	}

	public void UpdateView()
	{
		int vipLvl = PlayerSystem.roleData.vip_level;
		ConfigVip configVip = ConfigManager.GetConfig<ConfigVip>();
		// At or above the highest configured level the bar is full and no next-level line is read.
		if(vipLvl >= configVip.GetMaxId())
		{
			m_progress.fillAmount = 1;
			m_tips.text = "Уже достиг до лимита ур.";
		}
		else
		{
			ConfigVipLine nextLineVip = configVip.GetLine(vipLvl + 1);
			// gapGoal is the number of diamonds between the current and the next threshold; at
			// level 0 it is the whole threshold of level 1.
			int gapGoal = 1;
			if (vipLvl == 0)
			{
				gapGoal = nextLineVip.AccDiamonds;
			}
			else
			{
				ConfigVipLine preLine = configVip.GetLine(vipLvl);
				gapGoal = nextLineVip.AccDiamonds - preLine.AccDiamonds;
			}
			uint diamonds = PlayerSystem.roleData.vip_acc_diamonds;
            float diamondLeft = nextLineVip.AccDiamonds - diamonds;
			// For example, level 2 at 300, level 3 at 800 and 600 accumulated give gapGoal 500 and
			// diamondLeft 200, so the fill is 1 - 200/500 = 0.6 (float division).
			m_progress.fillAmount = 1 - diamondLeft / gapGoal;
			m_tips.text = string.Format("Еще <color=yellow>{0}</color>,обнов.до<color=yellow>Аристократия{1}</color>", diamondLeft, vipLvl + 1);
		}

		// The sprite name is "vip_" followed by the level, e.g. vip_3.
		m_vipLvl.SetSprite(ResourceManager.LoadSprite("Common", "vip_" + vipLvl));
	}
}

/// <summary>
/// One row of the privilege list: a VIP level with either a description or a set of items.
/// </summary>
class ItemDataVipPriv
{
	public int vip;
	public ItemInfo[] items;
	public string desc;

	/// <summary>
	/// Resets the row so a reused row carries nothing over from the previous page.
	/// </summary>
	public void Clear()
	{
		vip = 0;
		items = null;
		desc = string.Empty;
	}
}

public class ItemVipPriv : ItemRender
{
	private ItemDataVipPriv m_data;
	private Text m_titleTxt;
	private GameObject m_openTxtGo;
	private Text m_privTxt;

	private DataGrid m_dataGrid;

	public override void Awake()
	{
		Transform trans = gameObject.transform;
		// A nested grid renders the row's items with ItemVipReward.
		m_dataGrid = trans.Find("ItemList").gameObject.AddComponent<DataGrid>();
		m_dataGrid.SetItemRender(trans.Find("ItemList/Item").gameObject, typeof(ItemVipReward));
		m_dataGrid.useClickEvent = false;
		m_dataGrid.useLoopItems = false;
		m_dataGrid.autoSelectFirst = false;

		m_titleTxt = trans.Find("Image/Title/Text").GetComponent<Text>();
		m_openTxtGo = trans.Find("Image/Title/Text2").gameObject;
		m_privTxt = trans.Find("Image/PrivDesc").GetComponent<Text>();
	}

	protected override void OnSetData(object data)
	{
		m_data = (ItemDataVipPriv)data;
		m_titleTxt.text = string.Format("Аристократия <color=yellow>{0}</color> бонус", m_data.vip);
		// The description is shown only when it is non-empty, passed through Util.TransStrInLine.
		if (!string.IsNullOrEmpty(m_data.desc))
		{
            m_privTxt.text = Util.TransStrInLine(m_data.desc);
			m_privTxt.gameObject.TrySetActive(true);
		}
		else
		{
			m_privTxt.gameObject.TrySetActive(false);
		}
		// The item grid is hidden when there are no items, so the description row shows no empty
		// grid.
		if (m_data.items != null && m_data.items.Length > 0)
		{
			m_dataGrid.Data = m_data.items;
			m_dataGrid.gameObject.TrySetActive(true);
		}
		else
		{
			m_dataGrid.gameObject.TrySetActive(false);
		}
	}
}

class PanelVip : BasePanel
{
	PageChanger m_pageChanger;
	VipToolbar m_vipToolbar;
	DataGrid m_dataGrid;

	ItemDataVipPriv[] m_itemDataArr = null;
	/// <summary>
	/// Two rows are created lazily and reused; UpdatePrivView overwrites them for each page instead
	/// of allocating new ones.
	/// </summary>
	public ItemDataVipPriv[] ItemDataArr
	{
		get
		{
			if (m_itemDataArr == null)
			{
				m_itemDataArr = new ItemDataVipPriv[2];
				m_itemDataArr[0] = new ItemDataVipPriv();
				m_itemDataArr[1] = new ItemDataVipPriv();
			}
			return m_itemDataArr;
		}
	}


	public PanelVip()
	{
		SetPanelPrefabPath("UI/Member/PanelVip");
		AddPreLoadRes("UI/Member/PanelVip", EResType.UI);
	}

	public override void Init()
	{
		m_pageChanger = new PageChanger();
		// Page numbers are used directly as VIP level ids; SetPage gives 1 and the highest config
		// id.
		m_pageChanger.SetGo(m_tran.Find("frame/ChangePage").gameObject, page =>
		{
			this.UpdatePrivView(page);
		});
		m_pageChanger.SetPage(1, ConfigManager.GetConfig<ConfigVip>().GetMaxId());

		m_vipToolbar = new VipToolbar();
		m_vipToolbar.SetGo(m_tran.Find("frame/Head").gameObject, this);

		m_dataGrid = m_tran.Find("frame/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
		m_dataGrid.SetItemRender(m_tran.Find("frame/ScrollDataGrid/Item").gameObject, typeof(ItemVipPriv));
		m_dataGrid.useClickEvent = false;
		m_dataGrid.useLoopItems = false;
		m_dataGrid.autoSelectFirst = false;
	}

	void UpdatePrivView(int page)
	{
		ConfigVipLine line = ConfigManager.GetConfig<ConfigVip>().GetLine(page);
		// For a level missing from the config the grid keeps its previous contents.
		if (line != null)
		{
			ClearItemDataArr();

			ItemDataVipPriv[] itemDataArr = ItemDataArr;
			itemDataArr[0].vip = line.ID;
			itemDataArr[0].desc = line.Desc;
			itemDataArr[0].items = null;
			itemDataArr[1].vip = line.ID;
			// The second row's items come from the gift bag named by the level's WeeklyGifts.
			ConfigGiftBagLine giftbagLine=ConfigManager.GetConfig<ConfigGiftBag>().GetLine(line.WeeklyGifts);
			itemDataArr[1].items = giftbagLine.GiftList;
			itemDataArr[1].desc = string.Empty;

			// The same array instance is assigned for every page.
			m_dataGrid.Data = itemDataArr;
		}
	}

	void ClearItemDataArr()
	{
		foreach (var data in ItemDataArr)
		{
			data.Clear();
		}
	}
	public override void InitEvent()
	{
		// Listening for player info changes keeps the toolbar's progress in step with the role
		// data.
		this.AddEventListener("mainplayer_info_change", UpdateView);
	}

	void UpdateView()
	{
		m_vipToolbar.UpdateView();
		m_pageChanger.ShowCurrentPage();
	}

	public override void OnShow()
	{
		UpdateView();
	}
	public override void OnHide() { }
	public override void OnBack() { }
	public override void OnDestroy() { }
	public override void Update() { }
}
