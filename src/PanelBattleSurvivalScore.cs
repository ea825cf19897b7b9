/*
 * Displays the survival-mode score strip. It shows info texts pushed through UpdateInfo, a round
 * label and task from UpdateRound, a countdown that Update derives each frame from a stored
 * real-time end, and the monster count read from a bound behavior. An optional base HP bar is
 * shown only while a base is bound. UpdateInfo should come before UpdateRound, because the round
 * label uses the total it stores. Boss bars come from one static list, and after every change the
 * related score panels that are open are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Score strip of survival mode: revive coins, supply points, boxes, round and stage, monsters
/// left, the round's task and time left, and an HP bar for each boss on the map. The boss list is
/// static because bosses appear and die while the panel may be closed.
/// </summary>
class PanelBattleSurvivalScore : BasePanel
{
    public static List<OtherPlayer> listBoss = new List<OtherPlayer>();

    protected SurvivalBehavior m_behavior;
    protected BasePlayer m_basePlayer;

    Text m_txtReviveCoin;
    Text m_txtSupplyPoint;
    Text m_txtBox;
    Text m_txtRound;
    Text m_txtStage;
    Text m_txtMonster;
    Text m_txtTask;
    Text m_txtTime;
    DataGrid m_bossGrid;
    GameObject m_goBase;
    Image m_imgBaseHp;
    Text m_txtBaseHp;

    int m_totalRound;
    float m_roundEndTime = -1f;
    /// <summary>
    /// The second last written to the time text. Update rewrites the text only when this changes,
    /// and -1 forces the next write.
    /// </summary>
    int m_lastShownSecond = -1;

    public PanelBattleSurvivalScore()
    {
        m_pixelPrefect = false;
        // A virtual property read in the constructor, so an override is used here before the
        // derived constructor body runs. The override must not depend on derived fields.
        SetPanelPrefabPath(PrefabPath);
        AddPreLoadRes(PrefabPath, EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    protected virtual string PrefabPath
    {
        get { return "UI/Battle/PanelBattleSurvivalScore"; }
    }

    public override void Init()
    {
        m_txtReviveCoin = m_tran.Find("info/revivecoin/value").GetComponent<Text>();
        m_txtSupplyPoint = m_tran.Find("info/supplypoint/value").GetComponent<Text>();
        m_txtBox = m_tran.Find("info/box/value").GetComponent<Text>();
        m_txtRound = m_tran.Find("info/round/value").GetComponent<Text>();
        m_txtStage = m_tran.Find("info/stage/value").GetComponent<Text>();
        m_txtMonster = m_tran.Find("info/monster/value").GetComponent<Text>();
        m_txtTask = m_tran.Find("task/text").GetComponent<Text>();
        m_txtTime = m_tran.Find("task/time").GetComponent<Text>();
        m_bossGrid = m_tran.Find("bosslist/content").gameObject.AddComponent<DataGrid>();
        m_bossGrid.SetItemRender(m_tran.Find("bosslist/content/item").gameObject, typeof(BossHPItemRender));
        m_bossGrid.autoSelectFirst = false;
        m_bossGrid.useClickEvent = false;
        m_goBase = m_tran.Find("base").gameObject;
        m_imgBaseHp = m_tran.Find("base/hp").GetComponent<Image>();
        m_txtBaseHp = m_tran.Find("base/value").GetComponent<Text>();
        // Hidden until BindBasePlayer receives a base.
        m_goBase.TrySetActive(false);
    }

    public override void OnShow()
    {
        UpdateBossList();
    }

    public override void OnHide()
    {
        // Stops the countdown so a stale clock does not resume on the next show. UpdateRound must
        // start it again.
        m_roundEndTime = -1f;
    }

    public override void Update()
    {
        if (m_behavior != null && m_txtMonster != null)
            m_txtMonster.text = m_behavior.monster.ToString();
        if (m_roundEndTime >= 0f)
        {
            // Rounded up: for example, 4.3 seconds left shows 5, and 0 appears only once the time
            // has fully run out.
            int left = Mathf.Max(0, Mathf.CeilToInt(m_roundEndTime - Time.realtimeSinceStartup));
            if (left != m_lastShownSecond)
            {
                m_lastShownSecond = left;
                m_txtTime.text = TimeUtil.FormatTime(left, 1);
            }
            // After zero is shown, the clock stops and the text stays put until the next
            // UpdateRound.
            if (left == 0)
                m_roundEndTime = -1f;
        }
        // MaxHp must be positive, or the ratio would divide by zero.
        if (m_basePlayer != null && m_basePlayer.MaxHp > 0)
        {
            m_imgBaseHp.fillAmount = Mathf.Clamp01((float)m_basePlayer.CurHp / m_basePlayer.MaxHp);
            m_txtBaseHp.text = m_basePlayer.CurHp + "/" + m_basePlayer.MaxHp;
        }
    }

    public void BindBehavior(SurvivalBehavior behavior)
    {
        m_behavior = behavior;
    }

    /// <summary>
    /// The base the players defend; its HP shows under the score while one is bound, null hides it.
    /// </summary>
    public void BindBasePlayer(BasePlayer basePlayer)
    {
        m_basePlayer = basePlayer;
        if (m_goBase != null)
            m_goBase.TrySetActive(basePlayer != null);
    }

    public void UpdateInfo(int reviveCoin, int supplyPoint, int totalBox, int remainBox, int totalRound, int stageLevel, int monster)
    {
        // Stored before the null check, so the total is kept even before Init has run. UpdateRound
        // uses it for the round label.
        m_totalRound = totalRound;
        if (m_txtReviveCoin == null)
            return;
        m_txtReviveCoin.text = reviveCoin.ToString();
        m_txtSupplyPoint.text = supplyPoint.ToString();
        m_txtBox.text = remainBox + "/" + totalBox;
        m_txtStage.text = stageLevel.ToString();
        m_txtMonster.text = monster.ToString();
    }

    /// <summary>
    /// round is 1-based; playTime is the round's length in seconds (0: no time limit).
    /// </summary>
    public void UpdateRound(int round, int configRound, string winType, int playTime, string taskTip)
    {
        if (m_txtRound == null)
            return;
        // For example, round 3 with a total of 10 reads 3/10, while a total of zero shows just 3.
        m_txtRound.text = m_totalRound > 0 ? round + "/" + m_totalRound : round.ToString();
        m_txtTask.text = taskTip ?? "";
        // Forces the first Update of the new round to write the time, even if the seconds equal
        // the last value shown.
        m_lastShownSecond = -1;
        if (playTime > 0)
        {
            m_roundEndTime = Time.realtimeSinceStartup + playTime;
        }
        else
        {
            m_roundEndTime = -1f;
            m_txtTime.text = "";
        }
    }

    void UpdateBossList()
    {
        if (m_bossGrid != null)
            m_bossGrid.Data = listBoss.ToArray();
    }

    public static void TryAddBossHPBar(OtherPlayer boss)
    {
        if (boss == null || listBoss.Contains(boss))
            return;
        listBoss.Add(boss);
        RefreshOpenPanel();
    }

    /// <summary>
    /// Drops one boss's bar; with no boss or clearAll every bar goes (leaving the battle).
    /// </summary>
    public static void TryDeleteBossHPBar(OtherPlayer boss = null, bool clearAll = false)
    {
        // Calling with no arguments empties the whole list.
        if (boss == null || clearAll)
            listBoss.Clear();
        else
            listBoss.Remove(boss);
        RefreshOpenPanel();
    }

    static void RefreshOpenPanel()
    {
        // Refreshes every listed score panel that is open, since they all draw from the same
        // static list. Closed panels catch up in OnShow.
        if (UIManager.IsOpen<PanelBattleSurvivalScore>())
            UIManager.GetPanel<PanelBattleSurvivalScore>().UpdateBossList();
        if (UIManager.IsOpen<PanelBattleSurvivalChallengeScore>())
            UIManager.GetPanel<PanelBattleSurvivalChallengeScore>().UpdateBossList();
        if (UIManager.IsOpen<PanelBattleSurvivalDefendScore>())
            UIManager.GetPanel<PanelBattleSurvivalDefendScore>().UpdateBossList();
    }
}
