/*
 * Shows the items of the weekly gift bag tied to the player's VIP level and enables the claim
 * button from VipDataManager's state. Claims and status requests go through VipDataManager.
 * UpdateView is public and rebuilds both the list and the button from scratch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The VIP weekly gift: its items for the player's VIP level and the claim button, live while the
/// weekly gift can be claimed.
/// </summary>
public class PanelVipReward : BasePanel
{
    DataGrid m_grid;
    GameObject m_btnGet;

    public PanelVipReward()
    {
        SetPanelPrefabPath("UI/Member/PanelVipReward");
        AddPreLoadRes("UI/Member/PanelVipReward", EResType.UI);
        AddPreLoadRes("Atlas/Member", EResType.Atlas);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemVipReward));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
        m_btnGet = m_tran.Find("btnGet").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnGet).onPointerClick += OnClickGet;
    }

    public override void OnShow()
    {
        VipDataManager.Instance.ReqWeeklyGiftStatus();
        // The view is drawn at once from the state already held, before the requested status
        // arrives.
        UpdateView();
    }

    public void UpdateView()
    {
        ConfigVipLine vip = ConfigManager.GetConfig<ConfigVip>().GetLine(PlayerSystem.roleData.vip_level);
        ConfigGiftBagLine gift = vip != null ? ConfigManager.GetConfig<ConfigGiftBag>().GetLine(vip.WeeklyGifts) : null;
        // If there is no VIP line or no gift bag, the list is empty. The button is made
        // non-interactive rather than hidden.
        m_grid.Data = gift != null ? gift.GiftList : new ItemInfo[0];
        bool canGet = VipDataManager.Instance.CanGetWeeklyGift();
        m_btnGet.GetComponent<Button>().interactable = canGet;
    }

    void OnClickGet(GameObject target, PointerEventData eventData)
    {
        VipDataManager.Instance.GetWeeklyGift();
    }
}
