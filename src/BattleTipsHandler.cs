/*
 * Reacts to kill and revive events during a battle. A kill of the local player may start a delayed
 * revive progress bar, and in PvP a kill marks the matching entries of the harm list and shows a
 * damage panel for three seconds. When there is no local player, the data of the player being
 * watched, held by PanelBattle, is used instead. Awake subscribes to "player_killed_ex" and
 * "player_revive", and OnDestroy unsubscribes. HeadList keeps a pool of image objects under a
 * parent and paints them with a live or dead sprite; BattleTeamHeroInfoPanel drives it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class BattleTipsHandler : MonoBehaviour
{
    private Vector2 m_uiPos;

    private string[] m_killEffectNames;
    private ProgressBarProp prop;
    /// <summary>
    /// Id of the pending revive-delay timer; it is set to -1 once that timer fires.
    /// </summary>
    private int m_timerId;
    /// <summary>
    /// Id of the timer that hides the harm panel after 3 seconds.
    /// </summary>
    private int m_showTime;

    private void Awake()
    {
        // 20% of the screen height below centre, truncated to whole pixels; e.g. a height of 1080
        // gives -216.
        m_uiPos = new Vector2(0.0f, -(int)(0.2f * Screen.height));
        m_killEffectNames = new string[7]
        {
            "UI_jisha_1",
            "UI_jisha_2",
            "UI_jisha_3",
            "UI_jisha_4",
            "UI_jisha_5",
            "UI_jisha_6",
            "UI_jisha_chaoshen"
        };
        InitEvent();
    }

    private void InitEvent()
    {
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
    }

    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
    }

    public void OnPlayerDie(BasePlayer killer, BasePlayer dier, toc_fight_actor_die proto)
    {
        int actorPart = proto.part;
        int killweapon = proto.weapon;
        // Revive handling runs in every mode, before the PvP check.
        onReviveEffectHandler(killer, dier, proto.revive_time);
        if (!RoomModel.IsPvp())
            return;

        if (MainPlayer.singleton != null)
        {
            setBeAttckDieStatus(killer, dier, actorPart);
            if (dier is MainPlayer)
                showHarmPanel(killer, dier, killweapon);
        }
        else
        {
            PanelBattle _panel = UIManager.GetPanel<PanelBattle>();
            // In spectating, the panel is shown only when watching and the watched player is the
            // one who died.
            if (_panel != null && _panel.watchType == WatchType.Watching && FPWatchPlayer.singleton != null && WorldManager.singleton.curPlayer.PlayerId == dier.PlayerId)
                showHarmPanel(killer, dier, killweapon);
        }
    }

    private void showHarmPanel(BasePlayer killer, BasePlayer dier, int weapon)
    {
        if (WorldManager.singleton.isHideModeOpen)
            return;

        UIManager.GetPanel<PanelBattle>().BeKillInfo(killer != null ? killer.PlayerName : "", weapon);
        UIManager.GetPanel<PanelBattle>().ShowHarmInfoListTip(true);

        // Cancels the previous hide timer, so after quick repeated deaths the panel stays a full 3
        // seconds after the last one.
        if (m_showTime != -1)
            TimerManager.RemoveTimeOut(m_showTime);
        m_showTime = TimerManager.SetTimeOut(3f, () =>
        {
            if (UIManager.GetPanel<PanelBattle>() != null)
                UIManager.GetPanel<PanelBattle>().ShowHarmInfoListTip(false);
        }, false);

        showHarmData();
    }

    private void setBeAttckDieStatus(BasePlayer killer, BasePlayer dier, int part)
    {
        // Marks each entry for the dead actor as dead. Part -2 and killByMyself -1 are unset
        // markers that only a kill by the local player fills in, and a kill between two other
        // players sets killByMyself to 0.
        List<HarmInfo> harmList = MainPlayer.singleton.m_BeAttckHarmList;
        for (int i = 0; i < harmList.Count; i++)
        {
            if (harmList[i].beActorId == dier.PlayerId)
            {
                harmList[i].die = true;
                if (killer is MainPlayer)
                {
                    if (harmList[i].part == -2)
                        harmList[i].part = part;
                    if (harmList[i].killByMyself == -1)
                        harmList[i].killByMyself = 1;
                }
                if (killer is OtherPlayer && dier is OtherPlayer)
                    harmList[i].killByMyself = 0;
            }
        }
    }

    private void showHarmData()
    {
        List<HarmInfo> harmList = new List<HarmInfo>();
        if (MainPlayer.singleton != null)
            harmList = MainPlayer.singleton.m_BeAttckHarmList;
        else
        {
            PanelBattle _panel = UIManager.GetPanel<PanelBattle>();
            harmList = _panel.m_watchViewHarmList;
        }
        string beAttckerNameTmp = "";
        string harmTmp = "";
        int beHarmLen = harmList.Count;
        int showIdx = 0;
        int killByMyselfTmp = -1;
        int harmHp = 0;
        // Walks at most the first 7 entries from the highest index down, so slot 0 gets the
        // highest present index; e.g. 3 entries fill slots 0, 1 and 2 with entries 2, 1 and 0.
        for (int i = 6; i >= 0; i--)
        {
            if (i < beHarmLen && harmList[i] != null)
            {
                killByMyselfTmp = harmList[i].killByMyself;
                // For entries with pid <= 0, a harm above 100 has 100 taken off; e.g. 130 shows 30
                // and 80 shows 80.
                if (harmList[i].pid <= 0L)
                    harmHp = harmList[i].harm > 100 ? harmList[i].harm - 100 : harmList[i].harm;
                else
                    harmHp = harmList[i].harm;
                // Entries the local player killed are drawn in orange, all others in grey.
                if (harmList[i].die && killByMyselfTmp == 1)
                {
                    beAttckerNameTmp = "<color=#f19900>" + harmList[i].beActorName + "</color>\n";
                    harmTmp = "<color=#f19900>" + harmHp + "</color>\n";
                }
                else
                {
                    beAttckerNameTmp = "<color=#b1b1b1>" + harmList[i].beActorName + "</color>\n";
                    harmTmp = "<color=#b1b1b1>" + harmHp + "</color>\n" ;
                }
                UIManager.GetPanel<PanelBattle>().SetHarmListInfo(showIdx, beAttckerNameTmp, harmTmp, harmList[i].part, killByMyselfTmp);
                showIdx++;
            }
        }
        // Clears the list the loop read from (on MainPlayer or PanelBattle), so the next death
        // starts from an empty list.
        harmList.Clear();
    }

    private void onReviveEffectHandler(BasePlayer killer, BasePlayer dier, float reviveTime)
    {
        // Only the local player's death can start the revive bar.
        if (dier != MainPlayer.singleton)
            return;

        ConfigGameRuleLine mapLine = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        // No bar when, in zombie-type modes, the killer's weapon has Class 7, or when, in zombie
        // hero or ultimate modes, the local player or the killer has actor_type 100. Otherwise a
        // positive reviveTime is still needed.
        if (!((WorldManager.singleton.isZombieTypeModeOpen && killer != null && killer.curWeapon != null && killer.curWeapon.weaponConfigLine.Class == 7) || (WorldManager.singleton.isZombieHeroModeOpen || WorldManager.singleton.isZombieUltimateModeOpen) && (MainPlayer.singleton.serverData.actor_type == 100 || killer != null && killer.serverData.actor_type == 100)))
        {
            if (reviveTime > 0f)
            {
                // The bar settings are built once and reused; the bar is shown only if PanelBattle
                // is open when act runs.
                System.Action act = () =>
                {
                    m_timerId = -1;
                    if (UIManager.IsOpen<PanelBattle>())
                    {
                        if (prop == null)
                        {
                            Vector2 p = new Vector2(0f, -100f);
                            prop = new ProgressBarProp()
                            {
                                bgPos = p,
                                progressPos = p,
                                txtPos = p,
                                OnTimeOut = onTimeOut,
                                textProp = new TextProp()
                                {
                                    fontSize = 18,
                                    rect = new RectTransformProp()
                                    {
                                        size = new Vector2(200, 30)
                                    }
                                }
                            };
                        }
                        UIManager.GetPanel<PanelBattle>().PlayProgressBar(
                            "Battle", "battle_pb_bg", 
                            "Battle", "battle_pb_value", 
                            "Воскрешаем...", reviveTime, prop, "Revive");
                    }
                };
                // A positive RescueWaitTime delays the bar by that many seconds; otherwise it
                // appears at once.
                if (mapLine.RescueWaitTime > 0)
                    m_timerId = TimerManager.SetTimeOut(mapLine.RescueWaitTime, act, false);
                else
                    act();
            }
        }
    }

    private void onTimeOut()
    {
    }

    private void OnPlayerRevive(string eventName, BasePlayer who)
    {
        if (who != MainPlayer.singleton)
            return;

        // Cancels a pending delay so the bar can't appear after the revive, then stops a running
        // bar tagged "Revive".
        if (m_timerId != -1)
            TimerManager.RemoveTimeOut(m_timerId);
        if (UIManager.IsOpen<PanelBattle>())
            UIManager.GetPanel<PanelBattle>().StopProgressBar("Revive");
    }
}

/// <summary>
/// Pool of GameObjects under one parent, each with an Image showing either a live or a dead sprite.
/// </summary>
public class HeadList
{
    private List<UnityEngine.GameObject> m_HeadList;

    private int m_iLiveNum;

    private Sprite m_liveSprite;

    private Sprite m_deadSprite;

    private Transform m_transParent;

    /// <summary>
    /// The first call creates headNum objects. Later calls grow the pool or hide the surplus and
    /// never destroy objects, and an equal count only updates the stored parent and sprites.
    /// </summary>
    public void Init(Transform parent, Sprite liveSprite, Sprite deadSprite, int headNum, bool bRight)
    {
        m_transParent = parent;
        m_liveSprite = liveSprite;
        m_deadSprite = deadSprite;

        if (m_HeadList == null)
        {
            m_HeadList = new List<UnityEngine.GameObject>(headNum);
            for (int i = 0; i < headNum; ++i)
            {
                var head = new GameObject("head" + i);
                m_HeadList.Add(head);
            }
            InitHeadList();
            ShowAllHeadList();
        }
        else
        {
            int headListCount = m_HeadList.Count;
            // Surplus heads are deactivated and kept for reuse if the count grows again.
            if (headListCount > headNum)
            {
                ShowAllHeadList();
                for (int i = headNum; i < headListCount; ++i)
                    m_HeadList[i].TrySetActive(false);
            }
            else if (headListCount < headNum)
            {
                for (int i = headListCount; i < headNum; ++i)
                {
                    var head = new GameObject("head" + i);
                    m_HeadList.Add(head);
                }
                // Sets up every head, old and new, parenting each to the current parent with unit
                // scale.
                InitHeadList();
                ShowAllHeadList();
            }
        }
    }

    public void LiveAndDeadNum(int liveNum, int deadNum)
    {
        if (m_HeadList == null)
            return;

        int count = m_HeadList.Count;
        // The first liveNum heads get the live sprite and the next deadNum the dead sprite, both
        // limited to the pool size; heads beyond that stay as they were. E.g. a pool of 5 with 2
        // live and 2 dead: heads 0–1 live, 2–3 dead, 4 unchanged.
        for (int i = 0; i < liveNum && i < count; ++i)
        {
            UnityEngine.GameObject go = m_HeadList[i];
            go.TrySetActive(true);
            go.GetComponent<Image>().SetSprite(m_liveSprite);
        }

        int iEnd = liveNum + deadNum;
        for (int i = liveNum; i < iEnd && i < count; ++i)
        {
            UnityEngine.GameObject go = m_HeadList[i];
            go.TrySetActive(true);
            go.GetComponent<Image>().SetSprite(m_deadSprite);
        }
    }

    private void InitHeadList()
    {
        for (int i = 0; i < m_HeadList.Count; i++)
        {
            var head = m_HeadList[i];
            head.transform.SetParent(m_transParent);
            head.AddMissingComponent<RectTransform>().localScale = Vector3.one;
            head.AddMissingComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// Repaints every head with the live sprite without changing which heads are active.
    /// </summary>
    public void ResetHeadNum()
    {
        ShowAllHeadList();
    }

    private void ShowAllHeadList()
    {
        if (m_HeadList == null)
            return;

        for (int i = 0; i < m_HeadList.Count; ++i)
        {
            UnityEngine.GameObject go = m_HeadList[i];
            go.GetComponent<Image>().SetSprite(m_liveSprite);
        }
    }
}
