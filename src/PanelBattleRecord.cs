/*
 * Fills the battle score board from PlayerBattleModel's battle info each time it is shown: one
 * text block per camp with a line per fighter, plus a block listing the spectators. The first show
 * parameter picks the view. The view decides whether the spectator block is visible and whether
 * the kick-vote button may appear. The button pops the kick-reason panel and passes this panel
 * along.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The battle's score board: each camp's fighters with kills, deaths and score, and the watching
/// spectators. Param 0 opens it from the battle screen, 1 from the spectator bar (the spectator
/// list in front). The vote button, shown while the player may start a kick vote, opens the kick
/// reasons.
/// </summary>
class PanelBattleRecord : BasePanel
{
    const int VIEW_BATTLE = 0;
    const int VIEW_SPECTATOR = 1;

    Text[] m_txtCamps = new Text[2];
    Text m_txtSpectators;
    GameObject m_goSpectators;
    GameObject m_btnVote;

    public PanelBattleRecord()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleRecord");
        AddPreLoadRes("UI/Battle/PanelBattleRecord", EResType.UI);
    }

    public override void Init()
    {
        m_txtCamps[0] = m_tran.Find("camp1/list").GetComponent<Text>();
        m_txtCamps[1] = m_tran.Find("camp2/list").GetComponent<Text>();
        m_goSpectators = m_tran.Find("spectators").gameObject;
        m_txtSpectators = m_tran.Find("spectators/list").GetComponent<Text>();
        m_btnVote = m_tran.Find("btnVote").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnVote).onPointerClick += OnClickVote;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        // With no parameters, the battle view is used.
        int view = HasParams() ? (int)m_params[0] : VIEW_BATTLE;
        UpdateView();
        m_goSpectators.TrySetActive(view == VIEW_SPECTATOR);
        // The vote button never shows in the spectator view, even when a kick vote is allowed.
        ShowVoteBtn(view == VIEW_BATTLE && Singleton<PlayerBattleModel>.Instance.CanVoteKick);
    }

    public void ShowVoteBtn(bool show)
    {
        if (m_btnVote != null)
            m_btnVote.TrySetActive(show);
    }

    void UpdateView()
    {
        SBattleInfo info = Singleton<PlayerBattleModel>.Instance.battle_info;
        // Clears the texts first, so a missing battle info leaves an empty board rather than old
        // rows.
        for (int i = 0; i < m_txtCamps.Length; i++)
            m_txtCamps[i].text = "";
        m_txtSpectators.text = "";
        if (info == null)
            return;
        // Only the first two camps are shown. Further camps are dropped, and with fewer camps the
        // remaining text stays empty.
        for (int i = 0; i < info.camps.Count && i < m_txtCamps.Length; i++)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SBattlePlayer player in info.camps[i].players)
                sb.AppendLine(player.name + "  " + player.kill + "/" + player.death_num + "  " + player.score);
            m_txtCamps[i].text = sb.ToString();
        }
        StringBuilder spectators = new StringBuilder();
        foreach (SBattleSpectator spectator in info.spectators)
            spectators.AppendLine(spectator.name + "  " + spectator.level);
        m_txtSpectators.text = spectators.ToString();
    }

    void OnClickVote(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelBattleKickReason>(null, true, this);
    }
}
