using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A vote to kick a player out of the battle: who is kicked, why and by whom, the votes for and
/// against, the seconds left, and the vote buttons for those allowed to vote.
/// Params: kicked name, reason, sponsor name, votes for, votes against, seconds left, may vote.
/// </summary>
class PanelBattleKickInfo : BasePanel
{
    const int VOTE_PRO = 1;
    const int VOTE_CON = 2;

    Text m_txtKicked;
    Text m_txtReason;
    Text m_txtSponsor;
    Text m_txtPro;
    Text m_txtCon;
    Text m_txtTime;
    GameObject m_goVote;
    float m_endTime;

    public PanelBattleKickInfo()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleKickInfo");
        AddPreLoadRes("UI/Battle/PanelBattleKickInfo", EResType.UI);
    }

    public override void Init()
    {
        m_txtKicked = m_tran.Find("frame/kicked").GetComponent<Text>();
        m_txtReason = m_tran.Find("frame/reason").GetComponent<Text>();
        m_txtSponsor = m_tran.Find("frame/sponsor").GetComponent<Text>();
        m_txtPro = m_tran.Find("frame/pro").GetComponent<Text>();
        m_txtCon = m_tran.Find("frame/con").GetComponent<Text>();
        m_txtTime = m_tran.Find("frame/time").GetComponent<Text>();
        m_goVote = m_tran.Find("frame/vote").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/vote/btnPro")).onPointerClick += OnClickPro;
        UGUIClickHandler.Get(m_tran.Find("frame/vote/btnCon")).onPointerClick += OnClickCon;
    }

    public override void OnShow()
    {
        refresh(m_params);
    }

    public override void Update()
    {
        int left = Mathf.Max(0, Mathf.CeilToInt(m_endTime - Time.realtimeSinceStartup));
        m_txtTime.text = left.ToString();
        if (left == 0)
            HidePanel();
    }

    /// <summary>
    /// A new tally of the same vote: the texts, counts and time are set again.
    /// </summary>
    public void refresh(object[] param)
    {
        if (param == null || param.Length < 7 || m_txtKicked == null)
            return;
        m_txtKicked.text = param[0] as string;
        m_txtReason.text = param[1] as string;
        m_txtSponsor.text = param[2] as string;
        m_txtPro.text = param[3].ToString();
        m_txtCon.text = param[4].ToString();
        m_endTime = Time.realtimeSinceStartup + (int)param[5];
        m_goVote.TrySetActive((bool)param[6]);
    }

    void OnClickPro(GameObject target, PointerEventData eventData)
    {
        Vote(VOTE_PRO);
    }

    void OnClickCon(GameObject target, PointerEventData eventData)
    {
        Vote(VOTE_CON);
    }

    void Vote(int proOrCon)
    {
        NetLayer.Send(new tos_fight_vote_kick() { pro_or_con = proOrCon });
        m_goVote.TrySetActive(false);
    }
}
