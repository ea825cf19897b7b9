/*
 * Runs a survival round that puts trigger colliders on the scene's mission points. In a transport
 * round, a main player who is on the server's transporting list and enters a point gets a progress
 * bar, and a timeout sends tos_fight_finish_transport. In other round types, entering a point asks
 * the server to check for a win. Static handlers play server-timed NPC animations and stories, and
 * Update force-ends the story once its end time has passed.
 */
using UnityEngine;

internal class SurvivalChallengeBehavior : SurvivalDefendBehavior
{
    private ProgressBarProp prop;

    private float m_finishCd;

    protected override Vector4 pos => new Vector4(-100f, 250f, -100f, 270f);

    protected override void Init()
    {
        // The score panel is popped only if none is set yet, and this happens before base.Init
        // runs.
        if (m_panelScore == null)
            m_panelScore = UIManager.PopPanel<PanelBattleSurvivalChallengeScore>();

        base.Init();

        float x = 0.0f;
        // Looks up MissionPoint0 to MissionPoint49. Missing indices are skipped, and indices from
        // 50 up are never found.
        for (int i = 0; i < 50; i++)
        {
            Transform trans = m_sceneGO.transform.FindChild("Config/MissionPoint" + i);
            if (trans == null)
                continue;
            MainPlayerColliderTrigger trigger;
            // Each child of a point gets a trigger. AddMissingComponent reuses a trigger that is
            // already there, so running Init again does not add a second one. The child's local Y
            // angle and world X angle are passed to it.
            foreach (Transform child in trans)
            {
                trigger = child.gameObject.AddMissingComponent<MainPlayerColliderTrigger>();
                x = child.eulerAngles.x;
                trigger.Init(child.localEulerAngles.y, MainPlayerEnterMissionPoint, MainPlayerExitMissionPoint, x);
            }
        }
    }

    /// <summary>
    /// Only positive durations reach the base class, so calls with the default 0 show nothing.
    /// </summary>
    protected override void PlayNoticePanel(int duration = 0)
    {
        if (duration > 0)
            base.PlayNoticePanel(duration);
    }

    private void MainPlayerExitMissionPoint()
    {
        if (!UIManager.IsOpen<PanelBattle>())
            return;
        // Stops only the bar tagged "transport", the same tag used when it is played.
        UIManager.GetPanel<PanelBattle>().StopProgressBar("transport");
    }

    private void MainPlayerEnterMissionPoint(float timeCd)
    {
        // If the current round has no config line, entering a point does nothing.
        var line = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound);
        if (line == null)
            return;
        if (line.WinType == "transport")
        {
            if (UIManager.IsOpen<PanelBattle>()&& IsTransport)
            {
                Vector2 cvect = new Vector2(0, -115);
                // The prop and its timeout callback are built once and reused for every later bar.
                if (this.prop == null)
                {
                    this.prop = new ProgressBarProp()
                    {
                        OnTimeOut = () => {
                            NetLayer.Send(new tos_fight_finish_transport());
                        },
                        bgPos = cvect,
                        progressPos = cvect,
                        txtPos = cvect,
                    };
                }
                UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", "В\u00A0укладке", timeCd, prop, "transport", "");
            }
        }
        else
        {
            NetLayer.Send(new tos_fight_player_check_win());
            Logger.Log("send tos_fight_player_check_win");
        }
    }

    private void Toc_fight_finish_transport(toc_fight_finish_transport proto)
    {
        // Clears the flag, so entering a point no longer starts the bar.
        IsTransport = false;
    }

    private void Toc_fight_transporting_list(toc_fight_transporting_list proto)
    {
        int[] list = proto.list;
        // The flag is true only when the main player's ID is in the list; an empty list sets it to
        // false.
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == MainPlayer.singleton.PlayerId)
            {
                IsTransport = true;
                return;
            }
        }

        IsTransport = false;
    }

    private static void Toc_fight_play_animation(toc_fight_play_animation proto)
    {
        Logger.Log("receive Toc_fight_play_animation");
        BasePlayer npc = WorldManager.singleton.GetPlayerById(proto.actor_id);
        if (npc == null || npc.isDead || npc.released)
            return;
        // Loops the animation with a 0.2 crossfade. After play_time it returns to stand, but only
        // if the NPC is still alive and not released.
        npc.playerAniController.CrossFade(proto.animation, 0.2f);
        npc.playerAniController.SetLooping(true);
        Logger.Log("Toc_fight_play_animation 播放动画 " + proto.animation + " " + proto.play_time);
        TimerManager.SetTimeOut(proto.play_time, () => {
            Logger.Log("Toc_fight_play_animation timeout");
            if (npc != null && npc.alive && !npc.released)
            {
                npc.playerAniController.SetLooping(false);
                npc.playerAniController.CrossFade("stand", 0.2f);
                Logger.Log("Toc_fight_play_animation 停止播放动画");
            }
        });
    }

    protected override void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        base.OnPlayerDie(killer, who, iLastHitPart, weapon);
        // The main player's death is handled like leaving the point, so a running transport bar
        // stops.
        if (who == MainPlayer.singleton)
        {
            this.MainPlayerExitMissionPoint();
        }
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        base.OnUpdateBattleState(data);
        // Battle state 3 force-ends any running story. On every state update, a positive
        // TipDuration on the round line shows the notice.
        if (m_bs.state == 3 && StoryManager.singleton != null)
            StoryManager.singleton.EndStoryForce();

        var line = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound);
        if (line == null)
            return;
        if (line.TipDuration > 0)
            PlayNoticePanel(line.TipDuration);
    }

    /// <summary>
    /// These fields are static, so the end time and the playing flag are shared by all instances.
    /// </summary>
    private static int m_end_time;
    private static bool playAnimation;
    private static void Toc_fight_animation_time(toc_fight_animation_time proto)
    {
        m_end_time = proto.end_time;
        //已结束的不播有时间的测试动画
        if (TimeUtil.GetPassTime(m_end_time).TotalSeconds < 0 && StoryManager.singleton != null && !playAnimation)
        {
            StoryManager.singleton.PlayStory(proto.animation);
            playAnimation = true;
        }
    }

    private void Update()
    {
        if (playAnimation)
        {
            // Once the end time is reached, the flag is cleared and the story is force-ended if a
            // StoryManager exists.
            if (TimeUtil.GetPassTime(m_end_time).TotalSeconds >= 0)
            {
                playAnimation = false;
                if (StoryManager.singleton)
                    StoryManager.singleton.EndStoryForce();
            }
        }
    }
}
