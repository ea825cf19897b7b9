/*
 * Displays the dota-mode score strip and keeps it current every frame. The bound base players
 * drive the two HP bars, the bound behavior drives the monster count, and stored deadlines drive
 * the round clock and the two boss revive countdowns. Callers bind the behavior and bases, then
 * push round, info, boss times and tip status through the public methods; Update only reads that
 * state. Boss HP bars live in two static lists that the static TryAdd and TryDelete calls change
 * even while no panel exists. The lists are copied into the grids when the panel is shown, or at
 * once if it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score strip of dota mode: the two bases' HP (right is camp 1, left camp 2), revive coins and
/// supply points, the round and its time, each camp's boss revive countdown, the boss message tip,
/// and HP bars of the bosses on the map, kept in static lists per side while the panel is closed.
/// </summary>
class PanelBattleDotaScore : BasePanel
{
    /// <summary>
    /// Camp numbers as used by UpdateBossTime and OtherPlayer.Camp. UpdateBossTime ignores any
    /// other camp value, while TryAddBossHPBar puts every boss that is not camp 2 on the right.
    /// </summary>
    const int CAMP_RIGHT = 1;
    const int CAMP_LEFT = 2;

    /// <summary>
    /// Static so that bosses met before the panel opens keep their bars. A boss sits in at most one
    /// of the two lists, because TryAddBossHPBar checks both before adding.
    /// </summary>
    public static List<OtherPlayer> listBossRight = new List<OtherPlayer>();
    public static List<OtherPlayer> listBossLeft = new List<OtherPlayer>();

    DotaBehavior m_behavior;
    BasePlayer m_baseRight;
    BasePlayer m_baseLeft;

    Image m_imgBaseHpRight;
    Image m_imgBaseHpLeft;
    Text m_txtBaseHpRight;
    Text m_txtBaseHpLeft;
    Text m_txtReviveCoin;
    Text m_txtSupplyPoint;
    Text m_txtMonster;
    Text m_txtRound;
    Text m_txtTime;
    Text m_txtBossTimeRight;
    Text m_txtBossTimeLeft;
    Transform m_tranMsgTips;
    DataGrid m_bossGridRight;
    DataGrid m_bossGridLeft;

    /// <summary>
    /// Real-time moment at which the round clock reaches zero. A value of -1 means no clock is
    /// running, so Update leaves the time text alone.
    /// </summary>
    float m_roundEndTime = -1f;
    /// <summary>
    /// Time stamps set by UpdateBossTime. Zero or a stamp already passed shows an empty countdown.
    /// </summary>
    int m_bossReviveRight;
    int m_bossReviveLeft;

    public PanelBattleDotaScore()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleDotaScore");
        AddPreLoadRes("UI/Battle/PanelBattleDotaScore", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init()
    {
        m_imgBaseHpRight = m_tran.Find("base_right/hp").GetComponent<Image>();
        m_imgBaseHpLeft = m_tran.Find("base_left/hp").GetComponent<Image>();
        m_txtBaseHpRight = m_tran.Find("base_right/value").GetComponent<Text>();
        m_txtBaseHpLeft = m_tran.Find("base_left/value").GetComponent<Text>();
        m_txtReviveCoin = m_tran.Find("info/revivecoin/value").GetComponent<Text>();
        m_txtSupplyPoint = m_tran.Find("info/supplypoint/value").GetComponent<Text>();
        m_txtMonster = m_tran.Find("info/monster/value").GetComponent<Text>();
        m_txtRound = m_tran.Find("round/value").GetComponent<Text>();
        m_txtTime = m_tran.Find("round/time").GetComponent<Text>();
        m_txtBossTimeRight = m_tran.Find("base_right/boss_time").GetComponent<Text>();
        m_txtBossTimeLeft = m_tran.Find("base_left/boss_time").GetComponent<Text>();
        m_tranMsgTips = m_tran.Find("msg_tips");
        // Each grid is added at runtime and draws every boss through BossHPItemRender, using the
        // item child as its template.
        m_bossGridRight = m_tran.Find("bosslist_right/content").gameObject.AddComponent<DataGrid>();
        m_bossGridRight.SetItemRender(m_tran.Find("bosslist_right/content/item").gameObject, typeof(BossHPItemRender));
        m_bossGridRight.useClickEvent = false;
        m_bossGridLeft = m_tran.Find("bosslist_left/content").gameObject.AddComponent<DataGrid>();
        m_bossGridLeft.SetItemRender(m_tran.Find("bosslist_left/content/item").gameObject, typeof(BossHPItemRender));
        m_bossGridLeft.useClickEvent = false;
    }

    public override void OnShow()
    {
        // Copies the static boss lists into the grids, since bosses may have been added or removed
        // while the panel was closed.
        UpdateBossList();
    }

    public override void Update()
    {
        UpdateBaseHp(m_baseRight, m_imgBaseHpRight, m_txtBaseHpRight);
        UpdateBaseHp(m_baseLeft, m_imgBaseHpLeft, m_txtBaseHpLeft);
        if (m_behavior != null)
            m_txtMonster.text = m_behavior.monster.ToString();
        if (m_roundEndTime >= 0f)
        {
            // Seconds left, rounded up. For example, an end at 100.2 with the clock at 97.5 gives
            // ceil(2.7) = 3. Real time is used, so Time.timeScale does not change the count.
            int left = Mathf.Max(0, Mathf.CeilToInt(m_roundEndTime - Time.realtimeSinceStartup));
            m_txtTime.text = TimeUtil.FormatTime(left, 1);
            // Once zero is shown the clock stops, and the text keeps that value until UpdateRound
            // starts a new round.
            if (left == 0)
                m_roundEndTime = -1f;
        }
        ShowBossTime(m_txtBossTimeRight, m_bossReviveRight);
        ShowBossTime(m_txtBossTimeLeft, m_bossReviveLeft);
    }

    public void BindBehavior(DotaBehavior behavior)
    {
        m_behavior = behavior;
    }

    public void BindBasePlayerRight(BasePlayer basePlayer)
    {
        m_baseRight = basePlayer;
    }

    public void BindBasePlayerLeft(BasePlayer basePlayer)
    {
        m_baseLeft = basePlayer;
    }

    public void InitBaseHpBarRight()
    {
        // Sets the bar to full first, so a base that UpdateBaseHp skips (null, or MaxHp of zero or
        // less) still shows a full bar.
        m_imgBaseHpRight.fillAmount = 1f;
        UpdateBaseHp(m_baseRight, m_imgBaseHpRight, m_txtBaseHpRight);
    }

    public void InitBaseHpBarLeft()
    {
        m_imgBaseHpLeft.fillAmount = 1f;
        UpdateBaseHp(m_baseLeft, m_imgBaseHpLeft, m_txtBaseHpLeft);
    }

    /// <summary>
    /// status, as DotaBehavior counts the bosses alive: 1 both camps have one, 2 only ours, 3
    /// neither, 4 only theirs, -1 not known yet. The tip named msg_tip_STATUS is the one shown.
    /// </summary>
    public void UpdateMsgTipInfo(int status)
    {
        if (m_tranMsgTips == null)
            return;
        // Shows exactly the child named msg_tip_ plus the status and hides all the others. A
        // status with no matching child, such as -1, hides every tip.
        for (int i = 0; i < m_tranMsgTips.childCount; i++)
        {
            Transform tip = m_tranMsgTips.GetChild(i);
            tip.gameObject.TrySetActive(tip.name == "msg_tip_" + status);
        }
    }

    public void UpdateInfo(int reviveCoin, int supplyPoint, int totalBox, int remainBox, int totalRound, int stageLevel, int monster)
    {
        // Skipped until Init has found the texts.
        if (m_txtReviveCoin == null)
            return;
        m_txtReviveCoin.text = reviveCoin.ToString();
        m_txtSupplyPoint.text = supplyPoint.ToString();
        m_txtMonster.text = monster.ToString();
    }

    /// <summary>
    /// timePlay is the round's length in seconds (0: no limit).
    /// </summary>
    public void UpdateRound(int round, int configRound, string winType, int timePlay)
    {
        if (m_txtRound == null)
            return;
        m_txtRound.text = round.ToString();
        // Turns the round length into an absolute real-time end, so Update can count down with no
        // further calls. For example, a length of 90 at real time 10 ends at 100.
        m_roundEndTime = timePlay > 0 ? Time.realtimeSinceStartup + timePlay : -1f;
        if (timePlay <= 0)
            m_txtTime.text = "";
    }

    /// <summary>
    /// reviveDate is the server time stamp at which the camp's boss comes back.
    /// </summary>
    public void UpdateBossTime(int camp, int reviveDate)
    {
        if (camp == CAMP_RIGHT)
            m_bossReviveRight = reviveDate;
        else if (camp == CAMP_LEFT)
            m_bossReviveLeft = reviveDate;
    }

    void ShowBossTime(Text text, int reviveDate)
    {
        if (text == null)
            return;
        // For example, a revive stamp of 1000 with the current stamp at 955 leaves 45, which
        // TimeUtil formats. At zero or below, the text is emptied.
        int left = reviveDate - TimeUtil.GetNowTimeStamp();
        text.text = left > 0 ? TimeUtil.FormatTime(left, 1) : "";
    }

    static void UpdateBaseHp(BasePlayer basePlayer, Image bar, Text text)
    {
        // A MaxHp of zero or less would divide by zero, so nothing is updated and the bar keeps
        // its last fill.
        if (basePlayer == null || bar == null || basePlayer.MaxHp <= 0)
            return;
        // Clamped so that HP above the maximum or below zero still gives a fill between 0 and 1.
        // The text shows the raw values.
        bar.fillAmount = Mathf.Clamp01((float)basePlayer.CurHp / basePlayer.MaxHp);
        text.text = basePlayer.CurHp + "/" + basePlayer.MaxHp;
    }

    void UpdateBossList()
    {
        if (m_bossGridRight == null)
            return;
        // The grids get array copies, so later list changes reach them only through another
        // UpdateBossList.
        m_bossGridRight.Data = listBossRight.ToArray();
        m_bossGridLeft.Data = listBossLeft.ToArray();
    }

    public static void TryAddBossHPBar(OtherPlayer boss)
    {
        // Ignores a boss already held in either list, so each boss gets one bar.
        if (boss == null || listBossRight.Contains(boss) || listBossLeft.Contains(boss))
            return;
        if (boss.Camp == CAMP_LEFT)
            listBossLeft.Add(boss);
        else
            listBossRight.Add(boss);
        RefreshOpenPanel();
    }

    /// <summary>
    /// Drops one boss's bar; with no boss or clearAll every bar goes (leaving the battle).
    /// </summary>
    public static void TryDeleteBossHPBar(OtherPlayer boss = null, bool clearAll = false)
    {
        // Calling with no arguments clears both lists.
        if (boss == null || clearAll)
        {
            listBossRight.Clear();
            listBossLeft.Clear();
        }
        else
        {
            listBossRight.Remove(boss);
            listBossLeft.Remove(boss);
        }
        RefreshOpenPanel();
    }

    static void RefreshOpenPanel()
    {
        // Only an open panel is refreshed; a closed one catches up in OnShow.
        if (UIManager.IsOpen<PanelBattleDotaScore>())
            UIManager.GetPanel<PanelBattleDotaScore>().UpdateBossList();
    }
}
