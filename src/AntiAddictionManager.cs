/*
 * Tracks a player's accumulated online time under the anti-addiction rule and schedules the
 * notices due at fixed hour marks. A server message (ignored on mobile) stores the state and the
 * seconds already played, then AddTimer cancels pending timers and, unless the state is Pass,
 * schedules one timeout for each mark still ahead. A mark already passed in the 3–5 hour band or
 * the 5+ hour band gets one immediate notice instead. Each notice shows a short tip in battle or a
 * tip panel outside it, and notices below Full also lower rewardState, tell the server and refresh
 * the hall. All of this state sits on one lazily created instance that the static handlers share.
 */
using System;
using System.Collections.Generic;

public class AntiAddictionManager
{
    private static AntiAddictionManager m_instance;
    public static AntiAddictionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AntiAddictionManager();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Ids returned by TimerManager.SetTimeOut for pending notices. AddTimer removes the positive
    /// ones and clears the list before rescheduling, so calling it again does not leave duplicate
    /// timers.
    /// </summary>
    private List<int> m_timerIdList = new List<int>();
    public bool isFirstLoading = true;
    public AntiAddictionState state = AntiAddictionState.Pass;
    /// <summary>
    /// Treated as seconds played so far: AddTimer divides it by 3600 to get hours, and Add
    /// subtracts it from each mark's seconds to get the delay.
    /// </summary>
    public float gameTime = 0; //秒
    /// <summary>
    /// Reset to Full on every AddTimer call and lowered only when a Half or Zero notice fires in
    /// TimerFun.
    /// </summary>
    public RewardState rewardState = RewardState.Full;

    [Net.NetProcessAttribute((int)NetDefine.Id.toc_player_game_time_today)]
    private static void Toc_player_game_time_today(toc_player_game_time_today tocData)
    {
        // On mobile the message is dropped, so state and gameTime keep their previous values and
        // no timers are set.
        if (Driver.isMobilePlatform)
        {
            return;
        }

        AntiAddictionManager am = AntiAddictionManager.Instance;
        am.state = (AntiAddictionState)tocData.anti_addiction;
        am.gameTime = tocData.game_time;
        AddTimer();
    }

    /// <summary>
    /// Restarts counting from zero. With gameTime at 0, every mark from 1 to 6 hours lies ahead, so
    /// all eleven timers are scheduled (unless the state is Pass) and no immediate notice fires.
    /// </summary>
    static void ResetTimer()
    {
        AntiAddictionManager am = AntiAddictionManager.Instance;
        am.gameTime = 0;
        AddTimer();
        return;
    }

    public static void AddTimer()
    {
        AntiAddictionManager am = AntiAddictionManager.Instance;
        // Reset before the Pass check, so a passed account also ends up with Full rewards.
        am.rewardState = RewardState.Full;

        for (int i = 0; i < am.m_timerIdList.Count; i++)
        {
            if (am.m_timerIdList[i] > 0)
            {
                TimerManager.RemoveTimeOut(am.m_timerIdList[i]);
            }
        }

        am.m_timerIdList.Clear();

        // Pass accounts stop here, after their old timers have been cancelled, and get no new
        // ones.
        if (am.state == AntiAddictionState.Pass)
        {
            return;
        }

        // Marks are in hours, and Add skips any mark already reached. Notices at 1 and 2 hours
        // only inform, 3 to 4.5 hours switch to half rewards every half hour, and 5 to 6 hours
        // switch to zero every quarter hour.
        Add(1, "累计在线已满{0}", "累计在线已满{0}");
        Add(2, "累计在线已满{0}", "累计在线已满{0}");
        Add(3, "累计在线已满{0}，收益减半", "累计在线已满{0}，继续游戏收益将减半，请您下线休息，做适当身体运动。", RewardState.Half);
        Add(3.5f, "累计在线已满{0}，收益减半", "累计在线已满{0}，继续游戏收益将减半，请您下线休息，做适当身体运动。", RewardState.Half);
        Add(4, "累计在线已满{0}，收益减半", "累计在线已满{0}，继续游戏收益将减半，请您下线休息，做适当身体运动。", RewardState.Half);
        Add(4.5f, "累计在线已满{0}，收益减半", "累计在线已满{0}，继续游戏收益将减半，请您下线休息，做适当身体运动。", RewardState.Half);
        Add(5, "累计在线已满{0}，收益为0，累计下线5小时后恢复正常", "累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", RewardState.Zero);
        Add(5.25f, "累计在线已满{0}，收益为0，累计下线5小时后恢复正常", "累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", RewardState.Zero);
        Add(5.5f, "累计在线已满{0}，收益为0，累计下线5小时后恢复正常", "累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", RewardState.Zero);
        Add(5.75f, "累计在线已满{0}，收益为0，累计下线5小时后恢复正常", "累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", RewardState.Zero);
        Add(6, "累计在线已满{0}，收益为0，累计下线5小时后恢复正常", "累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", RewardState.Zero);

        string timeStr;
        // Example: gameTime 12600 gives hour 3.5 and minute (0.5*60)=30, so the text is "3час.30
        // мин."; gameTime 10800 gives minute 0 and the text "3час.".
        float hour = am.gameTime / 3600;
        int minute = (int)((hour - (int)hour) * 60);
        if (minute > 0)
        {
            timeStr = ((int)hour) + "час." + minute + " мин.";
        }
        else
        {
            timeStr = ((int)hour) + "час.";
        }

        // The catch-up notice fires right away for play between 3 and 5 hours, or from 5 hours on.
        if (am.gameTime >= 3*3600 && am.gameTime < 5*3600)
        {
            TimerFun(new AntiAddictionTimerInfo() { inBattle = string.Format("累计在线已满{0}，收益减半", timeStr), outBattle = string.Format("累计在线已满{0}，继续游戏收益将减半，请您下线休息，做适当身体运动。", timeStr), rewardState = RewardState.Half });
        }
        else if (am.gameTime >= 5*3600)
        {
            TimerFun(new AntiAddictionTimerInfo() { inBattle = string.Format("累计在线已满{0}，收益为0，累计下线5小时后恢复正常", timeStr), outBattle = string.Format("累计在线已满{0}，已进入不健康游戏时间，请下线休息。如继续游戏，您的游戏收益将为0。累计下线5小时后，游戏收益恢复正常。", timeStr), rewardState = RewardState.Zero });
        }
        return;
    }

    /// <summary>
    /// Formats the mark the same way AddTimer formats the played time (5.25 gives minute 15,
    /// "5час.15 мин."), fills both templates, and schedules TimerFun after the seconds remaining to
    /// the mark.
    /// </summary>
    static void Add(float hour, string inBattle, string outBattle, RewardState rewardState = RewardState.Full)
    {
        string timeStr;
        int minute = (int)((hour - (int)hour) * 60);
        if (minute > 0)
        {
            timeStr = ((int)hour) + "час." + minute + " мин.";
        }
        else
        {
            timeStr = ((int)hour) + "час.";
        }
        inBattle = string.Format(inBattle, timeStr);
        outBattle = string.Format(outBattle, timeStr);
        AntiAddictionTimerInfo info = new AntiAddictionTimerInfo() { inBattle = inBattle, outBattle = outBattle, rewardState = rewardState };

        // The comparison is strict, so a mark exactly equal to gameTime is not scheduled. Example:
        // mark 3 with gameTime 9000 waits 10800-9000 = 1800 seconds.
        if (Instance.gameTime < 3600 * hour)
        {
            Instance.m_timerIdList.Add(TimerManager.SetTimeOut(3600 * hour - Instance.gameTime, TimerFun, info, true));
        }
    }

    static void TimerFun(object param)
    {
        // The parameter must be an AntiAddictionTimerInfo, because the cast throws on any other
        // type.
        AntiAddictionTimerInfo info = (AntiAddictionTimerInfo)param;
        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.PopPanel<PanelLabelTips>(new object[] { info.inBattle }, false, null, LayerType.POP, 0.75f);
        }
        else
        {
            UIManager.ShowTipPanel(info.outBattle, null);
        }

        // Full notices only display text. Half and Zero notices also store the new rate, send the
        // rate message (which carries no fields), and refresh the hall's anti-addiction display.
        if (info.rewardState != RewardState.Full)
        {
            Instance.rewardState = info.rewardState;
            NetLayer.Send(new tos_player_set_anti_addiction_rate());
            PanelHall.TryUpdateAntiAddiction();
        }

        return;
    }
}
