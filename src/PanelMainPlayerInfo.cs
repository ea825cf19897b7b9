/*
 * Displays another player's profile from the toc_player_view_player passed in the first param and
 * offers to add that player as a friend or to the blacklist. OnShow stores the proto in m_data,
 * which both buttons need for the player's id. A missing or wrong-typed param sets m_data to null:
 * the texts keep their previous contents and the buttons do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Another player's details, opened from the room, team, rank, legion and settle screens with the
/// toc_player_view_player reply and the panel to return to: name, level with its army icon, corps,
/// VIP and fight record. The player can be added as a friend or blacklisted.
/// </summary>
public class PanelMainPlayerInfo : BasePanel
{
    private toc_player_view_player m_data;
    private Text m_txtName;
    private Text m_txtLevel;
    private Image m_imgArmy;
    private Image m_imgHead;
    private Text m_txtCorps;
    private Text m_txtVip;
    private Text m_txtFight;
    private Text m_txtWin;
    private Text m_txtKill;
    private Text m_txtDeath;
    private Text m_txtMvp;

    public PanelMainPlayerInfo()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelMainPlayerInfo");
        AddPreLoadRes("UI/PlayerInfo/PanelMainPlayerInfo", EResType.UI);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("info/name").GetComponent<Text>();
        m_txtLevel = m_tran.Find("info/level").GetComponent<Text>();
        m_imgArmy = m_tran.Find("info/army").GetComponent<Image>();
        m_imgHead = m_tran.Find("info/head").GetComponent<Image>();
        m_txtCorps = m_tran.Find("info/corps").GetComponent<Text>();
        m_txtVip = m_tran.Find("info/vip").GetComponent<Text>();
        m_txtFight = m_tran.Find("stat/fight_cnt/value").GetComponent<Text>();
        m_txtWin = m_tran.Find("stat/win_cnt/value").GetComponent<Text>();
        m_txtKill = m_tran.Find("stat/kill_cnt/value").GetComponent<Text>();
        m_txtDeath = m_tran.Find("stat/death_cnt/value").GetComponent<Text>();
        m_txtMvp = m_tran.Find("stat/mvp_cnt/value").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("add_friend").gameObject).onPointerClick += OnClkAddFriend;
        UGUIClickHandler.Get(m_tran.Find("add_black").gameObject).onPointerClick += OnClkAddBlack;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Returning on null skips every field below, so the views keep the last player's data.
        m_data = m_params != null && m_params.Length > 0 ? m_params[0] as toc_player_view_player : null;
        if (m_data == null)
        {
            return;
        }
        m_txtName.text = m_data.name;
        m_txtLevel.text = "Ур." + m_data.level;
        // The army icon is chosen from the player's level.
        m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(m_data.level));
        // The large role icon is loaded from the icon id, with 0 as its second argument.
        ExtendFuncHelper.SetSprite(m_imgHead, ResourceManager.LoadRoleIconBig(m_data.icon, 0), string.Empty);
        // An empty or null corps name shows placeholder text instead.
        m_txtCorps.text = string.IsNullOrEmpty(m_data.corps_name) ? "Нет отряда" : m_data.corps_name;
        m_txtVip.text = "VIP " + m_data.vip_level;
        // fight_stat is read without a null check, so the proto must carry it.
        toc_player_view_player.FightStatdata stat = m_data.fight_stat;
        m_txtFight.text = stat.fight_cnt.ToString();
        m_txtWin.text = stat.win_cnt.ToString();
        m_txtKill.text = stat.kill_cnt.ToString();
        m_txtDeath.text = stat.death_cnt.ToString();
        m_txtMvp.text = stat.mvp_cnt.ToString();
    }

    protected void OnClkAddFriend(GameObject target, PointerEventData eventData)
    {
        if (m_data != null)
        {
            // Only the player's id is passed on; this panel shows no feedback of its own.
            PlayerFriendData.AddFriend(m_data.id);
        }
    }

    protected void OnClkAddBlack(GameObject target, PointerEventData eventData)
    {
        if (m_data != null)
        {
            // The blacklist request uses the same id as add friend.
            PlayerFriendData.AddBlack(m_data.id);
        }
    }

    /// <summary>The panel pops over the one it was opened from (params[1]), which shows again once it hides.</summary>
    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
