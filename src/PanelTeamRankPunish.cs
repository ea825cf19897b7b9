/*
 * Shows the roomPunish passed as the first show parameter and rewrites its countdown on every
 * Update until release_time is reached, then hides itself. OK hides it early.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Tells that a teammate is barred from ranked matches for leaving (the roomPunish PanelRoomBase
/// hands, from toc_room_match_punished), counting down to his release; close.
/// </summary>
public class PanelTeamRankPunish : BasePanel
{
    Text m_text;
    roomPunish m_punish;

    public PanelTeamRankPunish()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamRankPunish");
        AddPreLoadRes("UI/Team/PanelTeamRankPunish", EResType.UI);
    }

    public override void Init()
    {
        m_text = m_tran.Find("Text").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnOk")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        m_punish = HasParams() ? m_params[0] as roomPunish : null;
        // Update is called at once so the text is right on the first frame, and a punishment that
        // is already over hides the panel straight away.
        Update();
    }

    public override void Update()
    {
        if (m_punish == null)
            return;
        System.TimeSpan left = TimeUtil.GetRemainTime((uint)m_punish.release_time);
        if (left.TotalSeconds <= 0)
        {
            HidePanel();
            return;
        }
        // Hours are total hours, so 27 h 5 m 9 s shows as 27:05:09 rather than wrapping at a day.
        m_text.text = string.Format("{0} наказан за выход из рейтингового боя, до снятия наказания {1:D2}:{2:D2}:{3:D2}",
            m_punish.name, (int)left.TotalHours, left.Minutes, left.Seconds);
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
