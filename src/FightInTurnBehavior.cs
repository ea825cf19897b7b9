/*
 * Runs the HUD for one-on-one arena rounds. toc_fight_arena_begin_info picks one fighter from each
 * side by a 1-based index. It refreshes the intro and spectator panels and schedules a reveal of
 * both fighters' positions near the round's end. toc_fight_arena_end_info shows a win or lose
 * notice whose wording depends on whether the local player fought. isSelfFighter compares both
 * fighter ids with the local id, and it decides who sees the battle sub-info and who gets the
 * spectator view. Multi-kill notices come from player_killed_ex.
 */
using UnityEngine;

class FightInTurnBehavior : MonoBehaviour
{
    public static FightInTurnBehavior singleton;

    /// <summary>
    /// These are read from config. BEFORE_END_SEC also sets how long the kill and result notices
    /// stay on screen.
    /// </summary>
    public readonly int BEFORE_START_SEC;
    public readonly int BEFORE_END_SEC;
    public readonly int NOTICE_BEFORE_END_SEC;

    private toc_fight_arena_begin_info m_data;

    private PanelBattleFightInTurnBegin panelBegin;
    private PanelBattleFightInTurnView panelView;

    /// <summary>
    /// Id of the pending position-reveal timeout, or -1 when none is pending.
    /// </summary>
    private int timer = -1;

    public FightInTurnBehavior()
    {
        singleton = this;

        BEFORE_START_SEC = ConfigMisc.GetInt("arena_begin_time");
        BEFORE_END_SEC = ConfigMisc.GetInt("arena_end_time");
        NOTICE_BEFORE_END_SEC = ConfigMisc.GetInt("arena_visible_notice_time");
    }

    private void Awake()
    {
        NetLayer.AddHandler(this);

        GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);

        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
    }

    private void OnDestroy()
    {
        NetLayer.RemoveHandler(this);
        singleton = null;

        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
    }

    private void OnPanelBattleCreate()
    {
        // One-shot: fighters keep the battle sub-info, and only spectators have it hidden.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);

        if (this.isSelfFighter)
        {
            return;
        }

        PanelBattle battlePanel = UIManager.GetPanel<PanelBattle>();
        if(battlePanel != null && battlePanel.IsInited())
        {
            battlePanel.ShowBattleSubInfo(false);
        }
    }

    private void ShowUIThroughTheWall(bool isPlay = true)
    {
        // Cleared because this runs either from the timeout itself or as the reset when a new
        // round starts.
        this.timer = -1;

        if(isPlay && UIManager.IsBattle())
        {
            TipsManager.Instance.showTips("Враг помечен, следите за красной точкой");
        }

        BasePlayer left = WorldManager.singleton.GetPlayerById(this.leftFighterId);
        BasePlayer right = WorldManager.singleton.GetPlayerById(this.rightFighterId);

        this.ShowPosFlashingUI(left, isPlay);
        this.ShowPosFlashingUI(right, isPlay);
    }

    private void ShowPosFlashingUI(BasePlayer fighter, bool isPlay)
    {
        // Only OtherPlayer has the flashing position marker, so the local fighter is skipped.
        if (fighter is OtherPlayer && fighter.transform != null)
        {
            ((fighter as OtherPlayer)).ShowPosFlashingUI(isPlay);
        }
    }

    private void OnPlayerDie(BasePlayer shooter, BasePlayer dier, toc_fight_actor_die proto)
    {
        // Only kills with multi_kill above zero are announced.
        if (shooter == null || shooter.serverData == null || proto == null
            || proto.multi_kill <= 0) return;

        string msg = shooter.PlayerName + "Уже выбрано" + Util.ToBigNum(proto.multi_kill);
        Vector2 pos = new Vector2(0, -100);
        NoticePanelProp prop = new NoticePanelProp
        {
            msg = msg,
            txtPos = pos,
            bgSize = new Vector2(600, 50)
        };

        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel2((Sprite)null, BEFORE_END_SEC, false, pos, prop);
        }
    }

    public bool isSelfFighter
    {
        get
        {
            return this.leftFighterId == WorldManager.singleton.myid ||
                this.rightFighterId == WorldManager.singleton.myid;
        }
    }

    public toc_fight_arena_begin_info beginData
    {
        get { return m_data; }
    }

    public int leftIndex
    {
        get
        {
            // The wire index is 1-based. It becomes 0-based here, and -1 when no round data
            // exists.
            if (m_data == null) return -1;

            return m_data.a_index - 1;
        }
    }

    public int rightIndex
    {
        get
        {
            if (m_data == null) return -1;
            return m_data.b_index - 1;
        }
    }

    public int leftFighterId
    {
        get
        {
            // Returns 0 with no data or an empty side. For example, an a_index of 2 reads
            // a_info[1].
            if (m_data == null || m_data.a_info.Length <= 0) return 0;

            return m_data.a_info[m_data.a_index - 1].actor_id;
        }
    }

    public int rightFighterId
    {
        get
        {
            if (m_data == null || m_data.b_info.Length <= 0) return 0;

            return m_data.b_info[m_data.b_index - 1].actor_id;
        }
    }


    private void Toc_fight_arena_begin_info(toc_fight_arena_begin_info data)
    {
        // Rejects indexes past the array ends. For example, an a_info of length 3 with an a_index
        // of 4 is logged and dropped.
        if (data == null || data.a_info.Length < data.a_index || data.b_info.Length < data.b_index)
        {
            Logger.Error("index out of array, ------- a-len: " + data.a_info.Length + ", aIdx: " + data.a_index +
                ", b-len: " + data.b_info.Length + ", bIdx: " + data.b_index);
            return;
        }

        m_data = data;

        GameDispatcher.Dispatch("proxy_player_arena_round_info_updated");

        // Cancels the previous round's reveal, so only one is pending. ShowUIThroughTheWall(false)
        // then hides the markers from that round.
        if (this.timer != -1)
        {
            TimerManager.RemoveTimeOut(this.timer);
        }
        this.ShowUIThroughTheWall(false);
        // The reveal fires data.time minus NOTICE_BEFORE_END_SEC later. For example, a time of 60
        // with a notice value of 10 fires after 50.
        this.timer = TimerManager.SetTimeOut(data.time - this.NOTICE_BEFORE_END_SEC, () =>
        {
            this.ShowUIThroughTheWall();
        });

        if (panelView != null)
        {
            panelView.HidePanel();
        }

        PanelBattle battlePanel =  UIManager.GetPanel<PanelBattle>();
        if (battlePanel != null && battlePanel.IsInited())
        {
            battlePanel.ShowBattleSubInfo(this.isSelfFighter);
        }

        panelBegin = UIManager.PopPanel<PanelBattleFightInTurnBegin>(null, false, null, LayerType.POP, 0.75f);

        // After BEFORE_START_SEC, the intro panel closes and non-fighters get the spectator view
        // panel.
        TimerManager.SetTimeOut(this.BEFORE_START_SEC, () =>
        {
            if (UIManager.HasPanel<PanelBattleFightInTurnBegin>())
            {
                UIManager.GetPanel<PanelBattleFightInTurnBegin>().HidePanel();
            }
            if (!this.isSelfFighter)
            {
                panelView = UIManager.PopPanel<PanelBattleFightInTurnView>(null, false, null, LayerType.POP, 0.75f);
            }
        });

        if (panelBegin != null) panelBegin.OnUpdate(data);
        if (panelView != null) panelView.OnUpdate(data);
    }

    private void Toc_fight_arena_end_info(toc_fight_arena_end_info data)
    {
        if (!UIManager.IsOpen<PanelBattle>()
            || MainPlayer.singleton == null) return;

        // data.camp is the winning camp.
        bool isSelfWin = MainPlayer.singleton.Camp == data.camp;

        string evtName = isSelfWin ? "youwin" : "youlose";

        if (!this.isSelfFighter)
        {
            // Spectators see campwin with the winner's camp, or camplose with their own camp.
            evtName = isSelfWin ? ("campwin" + data.camp) : ("camplose" + MainPlayer.singleton.Camp);
        }
        NoticePanelProp prop = new NoticePanelProp
        {
            bgAltas = ""
        };

        UIManager.GetPanel<PanelBattle>().PlayNoticePanel("FightInTurn", evtName, BEFORE_END_SEC, Vector2.zero, prop);
    }
}
