/*
 * Adds spy-mode behaviour on top of BurstBehavior, and every bomb handler is passed straight to
 * the base. On the first Playing state it shows an intro notice. After a delay it shows a
 * role-specific tip and refreshes the spy count. Disguise protos refresh other players' logos. A
 * disguise on the local player also locks movement, firing, jumping and switching, and runs a
 * timed progress bar. timeOut undoes that lock when the local player's own reveal arrives. Update
 * hides the ready panel while the last stored state is 2.
 */
using UnityEngine;
public class SpyModeBehavior : BurstBehavior
{
    /// <summary>
    /// -1 means no delayed notice has been scheduled.
    /// </summary>
    private int m_iNoticeTimerId = -1;
    /// <summary>
    /// Delay in seconds before the role tip. PlayNoticePanel sets it to 4 and the tip callback sets
    /// it to 0. On the first Playing state with the panel open, the role tip therefore waits 4
    /// seconds, not 3, and later schedules run at once.
    /// </summary>
    private float m_delayTime = 3;
    //默认显示提示
    private bool m_showTip = true;

    /// <summary>
    /// The last battle state received, kept for Update.
    /// </summary>
    private SBattleState m_data;
    /// <summary>
    /// Progress bar layout. It is built on first use and then reused for every disguise.
    /// </summary>
    private ProgressBarProp prop;
    protected override void Awake()
    {
        base.Awake();
        NetLayer.AddHandler(this);
    }

    protected override void OnPanelBattleCreate()
    {
        base.OnPanelBattleCreate();
        PanelBattle panel = UIManager.GetPanel<PanelBattle>();
        panel.ShowSpyTip(true);
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        // Stored before the base call so Update reads this state even if the base handling throws
        // or returns early.
        m_data = data;
        base.OnUpdateBattleState(data);

        
        switch (data.state)
        {
            case (int)BattleState.Init:
                // When the round cannot start yet, the ready panel is popped over the battle.
                if (!Singleton<PlayerBattleModel>.Instance.canStart)
                {
                    UIManager.PopPanel<PanelBattleReady>(null, false, null, LayerType.POP, 0.75f); //等待房主弹出队伍界面
                }
                break;
            case (int)BattleState.Playing:
                string tipName = "";
                if (m_showTip)
                {
                    PlayNoticePanel("SpyModeTip");
                }

                GameDispatcher.Dispatch<BasePlayer>("player_spy_button_update", MainPlayer.singleton);
                
                if (UIManager.GetPanel<PanelBattle>() != null && UIManager.IsOpen<PanelBattle>())
                {
                    // Shows how many teams GetSpyActorTypeTeams returns for 302.
                    int num = WorldManager.singleton.GetSpyActorTypeTeams(302).Count;
                    UIManager.GetPanel<PanelBattle>().UpdateSpyNumInof(num);
                        m_iNoticeTimerId = TimerManager.SetTimeOut(m_delayTime, () =>
                        {
                            //显示提示
                            if (MainPlayer.singleton != null)
                            {
                                // The tip is chosen inside the callback, so it uses the local
                                // player's actor type at the moment the timer fires.
                                Logger.Log(" actor_type =  " + MainPlayer.singleton.serverData.actor_type);

                                //若为间谍职业
                                if (MainPlayer.singleton.serverData.actor_type == (int)EActorType.Spy)
                                {
                                    tipName = "spyTips";
                                }
                                else
                                {
                                    tipName = "spyWarnTip";
                                }
                            }
                            if (UIManager.GetPanel<PanelBattle>() != null )
                                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Spy", tipName, 3f, new Vector2(0, 120), null, true);

                            // Later Playing states schedule the role tip with no delay and skip
                            // the intro notice.
                            m_delayTime = 0f;
                            m_showTip = false;
                        });

                   
                }
                break;
        }
    }

    private void PlayNoticePanel(string tipName)
    {
        if (UIManager.IsOpen<PanelBattle>() && !string.IsNullOrEmpty(tipName))
        {
            // Showing the intro for 4 seconds also sets the role-tip delay to 4 seconds, so the
            // two notices do not overlap.
            m_delayTime = 4;
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Spy", tipName, m_delayTime, new Vector2(0, 0), null, true);
            m_showTip = false;
        }
    }


    //间谍变身
    void Toc_fight_actor2spy(toc_fight_actor2spy proto)
    {
        int curActorId = proto.actor_id;

        BasePlayer tempPlayer = WorldManager.singleton.GetPlayerById(curActorId);

        if (tempPlayer != null && tempPlayer is OtherPlayer)
        {
            (tempPlayer as OtherPlayer).setupLogoGO();
        }
        
        //变身
        if (tempPlayer != null && tempPlayer is MainPlayer)
        {
            //读秒
            float lastTime = 0;
            // The buff time is stored in milliseconds and becomes the progress bar's duration in
            // seconds, so 5000 gives 5. A missing line leaves the duration at 0.
            TDBuffInfo otherTimeLine = ConfigManager.GetConfig<ConfigBuff>().GetLine(810001);
            if (otherTimeLine == null)
            {
                Logger.Log(" 间谍 buff 配置数据错误");
            }
            else
            {
                lastTime = otherTimeLine.Time / 1000f;
            }
            if (UIManager.IsOpen<PanelBattle>())
            {
                if (prop == null)
                {
                    var pos = new Vector2(0, -100);
                    prop = new ProgressBarProp()
                    {
                        bgPos = pos,
                        progressPos = pos,
                        txtPos = pos,
                        textProp = new TextProp()
                        {
                            fontSize = 18,
                            rect = new RectTransformProp()
                            {
                                size = new Vector2(200, 30),
                            }
                        }
                    };
                }
                // The "actor2spy" id is the key that timeOut passes to StopProgressBar.
                UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", "Снять маску", lastTime, prop,
                   "actor2spy", "");
            }
            // These four locks stay on until timeOut clears them.
            MainPlayer.singleton.ForbidMove = true;
            MainPlayer.singleton.ForbidFire = true;
            MainPlayer.singleton.ForbidJump = true;
            MainPlayer.singleton.ForbidSwitch = true;
        }

        //更新其他人的logo
        foreach (var item in WorldManager.singleton.allPlayer)
        {
            if (item.Value is OtherPlayer)
            {
                (item.Value as OtherPlayer).setupLogoGO();
            }
        }


        GameDispatcher.Dispatch("player_spy_button_update", tempPlayer);
    }

    //间谍结束变身
    void Toc_fight_actor2spy_end(toc_fight_actor2spy_end proto)
    {


        int curActorId = proto.actor_id;

        BasePlayer tempPlayer = WorldManager.singleton.GetPlayerById(curActorId);

        if (MainPlayer.singleton != null)
        {
            //间谍职业变身结束
            if (MainPlayer.singleton.serverData.actor_type == (int)EActorType.Spy
                && tempPlayer != null && tempPlayer.PlayerId == MainPlayer.singleton.PlayerId)
            {
                TipsManager.Instance.showTips("Ваша личность раскрыта,убей всех врагов");
            }
            else
            {
                TipsManager.Instance.showTips("Своя личность раскрыта");
            }
        }


        // Runs only on the local player's own reveal message.
        if (tempPlayer is MainPlayer)
        {
            timeOut();
        }
    }


    //自动间谍结束变身
    void Toc_fight_actor2spy_auto(toc_fight_actor2spy_auto proto)
    {
        int curActorId = 0;
        BasePlayer tempPlayer = null;
        // Each id in the list gets its own tip and button update. A list of three ids therefore
        // shows three tips.
        for (int i = 0; i < proto.actor_id_list.Length; i++)
        {
            curActorId = proto.actor_id_list[i];
            tempPlayer = WorldManager.singleton.GetPlayerById(curActorId);

            if (tempPlayer != null && tempPlayer is OtherPlayer)
            {
                (tempPlayer as OtherPlayer).setupLogoGO();
            }

            if (MainPlayer.singleton != null)
            {
                //间谍职业变身结束
                if (MainPlayer.singleton.serverData.actor_type == (int)EActorType.Spy
                    && tempPlayer != null && tempPlayer.PlayerId == MainPlayer.singleton.PlayerId)
                {
                    TipsManager.Instance.showTips("Ваша личность раскрыта,убей всех врагов");

                }
                else
                {
                    TipsManager.Instance.showTips("Своя личность раскрыта");

                }
            }

            GameDispatcher.Dispatch("player_spy_button_update", tempPlayer);

        }
    }

    /// <summary>
    /// Clears exactly the four locks set on disguise and stops the bar by the same id it was
    /// started with.
    /// </summary>
    void timeOut()
    {
        MainPlayer.singleton.ForbidMove = false;
        MainPlayer.singleton.ForbidFire = false;
        MainPlayer.singleton.ForbidJump = false;
        MainPlayer.singleton.ForbidSwitch = false;

        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().StopProgressBar("actor2spy");
        }
    }

    //清除延时提示弹出
    private void RemoveNotice()
    {
        if (m_iNoticeTimerId != -1)
        {
            // Cancels the pending role tip if one was scheduled.
            TimerManager.RemoveTimeOut(m_iNoticeTimerId);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        NetLayer.RemoveHandler(this);
        singleton = null;
    }

    /// <summary>
    /// These bomb overrides only pass the proto to BurstBehavior.
    /// </summary>
    internal override void Toc_fight_bomb_burst(toc_fight_bomb_burst data)
    {
        base.Toc_fight_bomb_burst(data);
    }

    internal override void Toc_fight_defuse_bomb(toc_fight_defuse_bomb data)
    {
        base.Toc_fight_defuse_bomb(data);
    }

    internal override void Toc_fight_start_set_bomb(toc_fight_start_set_bomb data)
    {
        base.Toc_fight_start_set_bomb(data);
    }

    internal override void Toc_fight_stop_set_bomb(toc_fight_stop_set_bomb data)
    {

        base.Toc_fight_stop_set_bomb(data);
    }

    internal override void Toc_fight_set_bomb(toc_fight_set_bomb data)
    {
        base.Toc_fight_set_bomb(data);
    }


    public override void Update()
    {
        base.Update();

        // While the stored state value is 2, the ready panel is hidden again on every frame it is
        // found open.
        if (m_data != null && m_data.state == 2)
        {
            if (UIManager.GetPanel<PanelBattleReady>() != null && UIManager.IsOpen<PanelBattleReady>())
            {
                UIManager.GetPanel<PanelBattleReady>().HidePanel();
            }
        }
    }
}
