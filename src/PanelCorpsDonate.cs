/*
 * Shows the corps' tribute and the player's corps coins, refreshing both whenever main player info
 * changes, and asks the server for the donation count on each show. The two donate buttons send a
 * request with money type 0 or 1. A player in no corps is refused locally. The Toc_ handlers show
 * the count. After a donation, they also show a tip with the coins gained, refresh the view and
 * request the count again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Donation to the corps for corps coins, in coins or diamonds (money_type 0 or 1, as corps creation
/// pays); opened when corps coins are short. Shows the corps' tribute, the player's corps coins and
/// today's donations.
/// </summary>
public class PanelCorpsDonate : BasePanel
{
    private Text m_txtTribute;
    private Text m_txtCorpsCoin;
    private Text m_txtTimes;

    public PanelCorpsDonate()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsDonate");
        AddPreLoadRes("UI/Corps/PanelCorpsDonate", EResType.UI);
    }

    public override void Init()
    {
        m_txtTribute = m_tran.Find("tribute/value").GetComponent<Text>();
        m_txtCorpsCoin = m_tran.Find("corps_coin/value").GetComponent<Text>();
        m_txtTimes = m_tran.Find("times/value").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("coin_donate").gameObject).onPointerClick += (target, eventData) => Donate(0);
        UGUIClickHandler.Get(m_tran.Find("diamond_donate").gameObject).onPointerClick += (target, eventData) => Donate(1);
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
        AddEventListener("mainplayer_info_change", UpdateView);
    }

    public override void OnShow()
    {
        // Cleared until the donate-info reply arrives, so an old count is not shown.
        m_txtTimes.text = "";
        UpdateView();
        NetLayer.Send(new tos_corps_donate_info());
    }

    private void UpdateView()
    {
        m_txtTribute.text = CorpsDataManager.m_corpsData.tribute.ToString();
        m_txtCorpsCoin.text = PlayerSystem.roleData.corps_coin.ToString();
    }

    private void Donate(int moneyType)
    {
        // Checked locally, so a player with no corps sends no request and sees a tip instead.
        if (!CorpsDataManager.IsJoinCorps())
        {
            TipsManager.Instance.showTips("Еще не в отряде!", default(Vector4), default(Vector2), 3);
            return;
        }
        NetLayer.Send(new tos_corps_donate_tribute { money_type = moneyType });
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    private void Toc_corps_donate_info(toc_corps_donate_info proto)
    {
        m_txtTimes.text = proto.donate_times.ToString();
    }

    private void Toc_corps_donate_tribute(toc_corps_donate_tribute proto)
    {
        // The tip shows the corps coins the server reports for this donation.
        TipsManager.Instance.showTips("Взнос сделан: +" + proto.corps_coin + " монет отряда", default(Vector4), default(Vector2), 3);
        UpdateView();
        // The count is requested again, since a donation changes it.
        NetLayer.Send(new tos_corps_donate_info());
    }
}
