/*
 * Keeps a team battle HUD in step with the battle model: head icons for alive and dead players in
 * each camp, round win or kill counters, the win target and a round countdown. Start builds the
 * widgets, draws once, applies the current battle state and subscribes to the fight-state and
 * camera-switch events, which OnDestroy removes. OnBattlingStaticInfoBack recomputes everything
 * from PlayerBattleModel.battle_info. Update calls it once per second, and a camera switch calls
 * it at once and restarts that second. The leftNum/rightNum setters rebuild a head list only when
 * the count changes, while alive/dead colouring is reapplied on every pass.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BattleTeamHeroInfoPanel : MonoBehaviour
{
    public int m_iLeftNum;

    public int m_iRightNum;

    private HeadList m_rightHeadList;

    private HeadList m_leftHeadList;

    private UIImgNumText m_kRightKillCount;

    private UIImgNumText m_kLeftKillCount;

    private UIImgNumText m_kRightRoundCount;

    private UIImgNumText m_kLeftRoundCount;

    private TextDownWatch m_kDownTimer;

    private UIImgNumText m_kWinParam;

    private Transform m_leftHeadTrans;

    private Transform m_rightHeadTrans;

    /// <summary>
    /// Seconds of protection time left. OnUpdateBattleState sets it to GodTime minus round_time,
    /// and Update lowers it while it is positive.
    /// </summary>
    private float m_fLockTime;

    /// <summary>
    /// Frame time summed since the last full refresh; it is reset after one second or on a camera
    /// switch.
    /// </summary>
    private float m_tick;

    private ConfigGameRule m_configGameRule;

    private ConfigMapList m_configMapList;

    private void Awake()
    {
        // The head lists exist from Awake on, so the count setters can call Init on them.
        if (m_leftHeadList == null)
            m_leftHeadList = new HeadList();

        if (m_rightHeadList == null)
            m_rightHeadList = new HeadList();

        m_configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        m_configMapList = ConfigManager.GetConfig<ConfigMapList>();
    }

    private void Start()
    {
        // Every widget is looked up under the "Content" child.
        Transform trans = base.transform.Find("Content");
        m_kRightKillCount = new UIImgNumText(trans.Find("rightKillCount"), "time", "Battle", 0, 3, Vector2.zero);
        m_kLeftKillCount = new UIImgNumText(trans.Find("leftKillCount"), "time", "Battle", 0, 3, Vector2.zero);
        m_kRightRoundCount = new UIImgNumText(trans.Find("rightRoundCount"), "b_", "Nums", 0, 3, Vector2.zero);
        m_kLeftRoundCount = new UIImgNumText(trans.Find("leftRoundCount"), "b_", "Nums", 0, 3, Vector2.zero);
        m_kDownTimer = (trans.Find("time").gameObject).AddMissingComponent<TextDownWatch>();
        m_leftHeadTrans = trans.Find("leftHead");
        m_rightHeadTrans = trans.Find("rightHead");
        m_kWinParam = new UIImgNumText(trans.Find("roundCount"), "mode", "Battle", 0, -8, Vector2.zero);
        // Draws once at once instead of waiting for the first one-second tick in Update.
        OnBattlingStaticInfoBack();
        OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", OnSwitchPlayer);
    }

    private void Update()
    {
        if (m_fLockTime > 0.0f)
            m_fLockTime -= Time.deltaTime;
        m_tick += Time.deltaTime;
        // Any time beyond one second is dropped, because m_tick is reset to 0 rather than reduced
        // by 1.
        if (m_tick >= 1f)
        {
            m_tick = 0f;
            OnBattlingStaticInfoBack();
        }
    }

    public void Init()
    {
    }

    public int leftNum
    {
        get
        {
            return m_iLeftNum;
        }
        set
        {
            // Only a changed count calls ShowLeftList, so the once-per-second refresh doesn't
            // rebuild the list each time.
            int old_leftNum = m_iLeftNum;
            m_iLeftNum = value;
            if (old_leftNum != m_iLeftNum)
                ShowLeftList(m_iLeftNum);
        }
    }

    public int rightNum
    {
        get
        {
            return m_iRightNum;
        }
        set
        {
            int old_rightNum = m_iRightNum;
            m_iRightNum = value;
            if (old_rightNum != m_iRightNum)
                ShowRightList(m_iRightNum);
        }
    }

    public void SetLeftWinCount(int count)
    {
        m_kLeftRoundCount.value = count;
    }

    public void SetRightWinCount(int count)
    {
        m_kRightRoundCount.value = count;
    }

    public void SetLeftKillCount(int count)
    {
        m_kLeftKillCount.value = count;
    }

    public void SetRightKillCount(int count)
    {
        m_kRightKillCount.value = count;
    }

    private void ShowLeftList(int num)
    {
        Sprite leftSprite = null;
        // Init receives whatever sprites the callbacks have assigned by the time the LoadSprite
        // calls return.
        ResourceManager.LoadSprite("BattleNew", "blue_point_2", delegate(Sprite sprite)
            {
                leftSprite = sprite;
            }
        );

        Sprite deadSprite = null;
        ResourceManager.LoadSprite("BattleNew", "dead_point", delegate(Sprite sprite)
            {
                deadSprite = sprite;
            }
        );
        // The left list is placed under the rightHead transform and uses the blue sprite;
        // ShowRightList mirrors this with the leftHead transform and the yellow sprite.
        m_leftHeadList.Init(m_rightHeadTrans, leftSprite, deadSprite, num, true);
    }

    private void ShowRightList(int num)
    {
        Sprite rightSprite = null;
        ResourceManager.LoadSprite("BattleNew", "yellow_point", delegate(Sprite sprite)
            {
                rightSprite = sprite;
            }
        );

        Sprite deadSprite = null;
        ResourceManager.LoadSprite("BattleNew", "dead_point", delegate(Sprite sprite)
            {
                deadSprite = sprite;
            }
        );

        m_rightHeadList.Init(m_leftHeadTrans, rightSprite, deadSprite, num, false);
    }

    private void OnUpdateBattleState(SBattleState data)
    {
        // Turn-based fights skip this timer handling entirely.
        if (WorldManager.singleton.isFightInTurnModeOpen)
            return;
        ConfigGameRuleLine gameRuleLine = m_configGameRule.GetLine(WorldManager.singleton.gameRule);
        ConfigMapListLine mapLine = m_configMapList.GetLine(SceneManager.singleton.curMapId.ToString());
        // round_time is subtracted from the rule's durations, so the timers count what remains of
        // the round.
        float round_time = Singleton<PlayerBattleModel>.Instance.battle_info.round_time;
        // State 1 clears the timer, sets the protection time from GodTime and shows every head
        // alive again.
        if (data.state == 1)
        {
            m_kDownTimer.SetTime = 0f;
            m_fLockTime = (float)(gameRuleLine.GodTime - round_time);
            m_leftHeadList.ResetHeadNum();
            m_rightHeadList.ResetHeadNum();
            return;
        }
        if (data.state == 2)
        {
            // State 2 counts down the rest of the play time; e.g. Time_play 180 and round_time 30
            // gives 150.
            float time = gameRuleLine.Time_play - round_time;
            m_kDownTimer.SetTime = time;
            m_fLockTime = gameRuleLine.GodTime - round_time;
            return;
        }
        if (data.state == 3)
        {
            // State 3 passes -1 to the timer, and any other state passes 0.
            m_kDownTimer.SetTime = -1f;
            return;
        }
        m_kDownTimer.SetTime = 0f;
    }

    private void OnBattlingStaticInfoBack()
    {
        SBattleInfo battleInfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        string gameRule = WorldManager.singleton.gameRule;
        if (battleInfo == null || string.IsNullOrEmpty(gameRule))
            return;

        List<SBattleCamp> camps = battleInfo.camps;
        int leftNumTmp = 0;
        int rightNumTmp = 0;
        int aliveNumLeftTmp = 0;
        int aliveNumRightTmp = 0;
        SBattlePlayer bp1 = null;
        SBattlePlayer bp2 = null;
        // Visits each player of each camp once. It finds the local player (bp1) and the top
        // round_kill across all camps (bp2), and counts players and alive players for camps 1 and
        // 2 only.
        for (int i = 0; i < camps.Count; i++)
        {
            SBattleCamp camp = camps[i];
            for (int j = 0; j < camp.players.Count; j++)
            {
                SBattlePlayer player = camp.players[j];
                if (player.actor_id == WorldManager.singleton.myid)
                    bp1 = player;
                // Strict > keeps the earliest player when kills are tied.
                if (bp2 == null || player.round_kill > bp2.round_kill)
                    bp2 = player;
                // Camp 1 is counted into leftNumTmp/aliveNumRightTmp and camp 2 into
                // rightNumTmp/aliveNumLeftTmp. The crossed assignments below put camp 1 on
                // m_rightHeadList and camp 2 on m_leftHeadList.
                if (camp.camp == 1)
                {
                    leftNumTmp++;
                    if (player.alive)
                        aliveNumRightTmp++;
                }
                else
                {
                    if (camp.camp != 2)
                        continue;
                    rightNumTmp++;
                    if (player.alive)
                        aliveNumLeftTmp++;
                }
            }
        }
        leftNum = rightNumTmp;
        rightNum = leftNumTmp;
        // E.g. camp 1 with 5 players, 3 of them alive, shows 3 live and 2 dead heads in the right
        // list.
        m_rightHeadList.LiveAndDeadNum(aliveNumRightTmp, leftNumTmp - aliveNumRightTmp);
        m_leftHeadList.LiveAndDeadNum(aliveNumLeftTmp, rightNumTmp - aliveNumLeftTmp);
        int leftWinCountTmp = 0;
        int rightWinCountTmp = 0;
        // WinType chooses what the round counters show: "playerkill" shows the local player's
        // kills against the top killer's, "campkill" shows camp round kills, and the listed round
        // modes show camp wins; any other type leaves both at 0.
        switch (WorldManager.singleton.gameRuleLine.WinType)
        {
            case "playerkill":
            {
                if (bp1 != null)
                    leftWinCountTmp = bp1.round_kill;
                if (bp2 != null)
                {
                    rightWinCountTmp = bp2.round_kill;
                }
                break;
            }
            case "campkill":
            {
                int leftRoundKill;
                if (camps.Count < 1)
                    leftRoundKill = 0;
                else
                    leftRoundKill = camps[0].round_kill;
                leftWinCountTmp = leftRoundKill;
                if (camps.Count < 2)
                    rightWinCountTmp = 0;
                else
                    rightWinCountTmp = camps[1].round_kill;
                break;
            }
            case "explode":
            case "killall":
            case "zombie":
            case "zombie_hero":
            case "ghost":
            case "hide":
            case "arena":
            case "big_head":
            case "team_hero":
            {
                int leftWins;
                if (camps.Count < 1)
                    leftWins = 0;
                else
                    leftWins = camps[0].win;
                leftWinCountTmp = leftWins;
                if (camps.Count < 2)
                    rightWinCountTmp = 0;
                else
                    rightWinCountTmp = camps[1].win;
                break;
            }
        }
        // The battle's win_param takes precedence over the rule's WinRound; if neither is
        // positive, the previous value stays.
        if (battleInfo.win_param > 0)
            m_kWinParam.value = battleInfo.win_param;
        else if (WorldManager.singleton.gameRuleLine.WinRound > 0)
            m_kWinParam.value = WorldManager.singleton.gameRuleLine.WinRound;
        m_kWinParam.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f);
        SetLeftWinCount(leftWinCountTmp);
        SetRightWinCount(rightWinCountTmp);
        // Only "team_hero" also fills the kill counters, from camp round kills.
        if (!(WorldManager.singleton.gameRuleLine.WinType == "team_hero"))
            return;
        int leftKill;
        if (camps.Count < 1)
            leftKill = 0;
        else
            leftKill = camps[0].round_kill;
        leftWinCountTmp = leftKill;
        int rightKill;
        if (camps.Count < 2)
            rightKill = 0;
        else
            rightKill = camps[1].round_kill;
        rightWinCountTmp = rightKill;
        SetLeftKillCount(leftWinCountTmp);
        SetRightKillCount(rightWinCountTmp);
    }

    private void OnSwitchPlayer(int playerId)
    {
        // Restarts the tick so the next periodic refresh comes a full second after this one.
        m_tick = 0f;
        OnBattlingStaticInfoBack();
    }

    public void OnDestroy()
    {
        // Removes the same handlers that Start added, so the dispatcher stops calling into this
        // destroyed component.
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", OnSwitchPlayer);
    }
}
