/*
 * Holds the client-side record of the current battle. initData builds a state snapshot and a
 * battle-info object from the game-info message. The static Toc_ handlers then keep them current
 * through the shared singleton instance, passing updates to SBattleInfo, panels and event
 * dispatch. Update recomputes the MVP and gold/silver ACE ids about once a second from each camp's
 * player stats, and GetKillNumRankDataList rebuilds a per-camp cache on every call. The vote-kick
 * messages share m_proto: the begin message stores it, vote messages read it and the result
 * message clears it. Tos methods build requests and send them through NetLayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class PlayerBattleModel : Singleton<PlayerBattleModel>
{
    /// <summary>
    /// Null until initData and again after Release; updateData then refreshes it in place from each
    /// incoming fight state.
    /// </summary>
    private SBattleState _battle_state;
    /// <summary>
    /// Camps, players, spectators, bomb and round timing for the battle; many members below read it
    /// without a null check, so initData must have run first.
    /// </summary>
    private SBattleInfo _battle_info;

    /// <summary>
    /// Release sets this to -1.
    /// </summary>
    public int fight_role; // survival取值为0，1，2
    public bool bag_selected;
	public bool pre_bag_selected;

    /// <summary>
    /// Replaced as a whole by each select-zombie message; null after Release, which makes every
    /// lookup return 0.
    /// </summary>
    private int[] zombie_data; // 各个玩家的选择，数组的索引值+1就是玩家的728站位

	/// <summary>
	/// The three award ids are 0 after initData and -1 after ClearBattleRecord, and they change
	/// only when UpdateMvpAceData finds a qualifying player.
	/// </summary>
	private int m_mvpId;
	private int m_gAceId;
	private int m_sAceId;
	/// <summary>
	/// Scratch list that each UpdateMvpAceData pass fills, sorts twice and clears.
	/// </summary>
	private List<MvpAndAceData> m_mvpAndAceData;
	private bool m_canVoteKick;
    public bool hasBlockVotePanel;
	/// <summary>
	/// Last begin-vote-kick message; non-null while a vote is running, and the result handler sets
	/// it back to null.
	/// </summary>
	private toc_fight_begin_vote_kick m_proto;
	/// <summary>
	/// Keyed by camp id; the lists and their entries are reused from call to call rather than
	/// rebuilt.
	/// </summary>
	private Dictionary<int, List<KillNumRankData>> m_killNumRankDataDic;


    public PlayerBattleModel()
    {
    }

	/// <summary>
	/// Drops the battle references so the next battle starts again from initData; bag flags, the
	/// vote flags and the award tick are left as they are.
	/// </summary>
	public void Release()
	{
		_battle_info = null;
		_battle_state = null;
        fight_role = -1;
        zombie_data = null;
		m_mvpAndAceData = null;
		m_proto = null;
		m_killNumRankDataDic = null;
    }
    
    /// <summary>
    /// Zeroes kill, death, score and round-kill counters for every player in every camp, and sets
    /// all three award ids to -1.
    /// </summary>
    public void ClearBattleRecord()
    {
        foreach (SBattleCamp camp in battle_info.camps.ToArray())
        {
            SBattlePlayer[] spArr = camp.players.ToArray();
            for (int i = 0; i < spArr.Length; i++)
            {
                spArr[i].kill = 0;
                spArr[i].death_num = 0;
				spArr[i].score = 0;
                spArr[i].round_kill = 0;
            }
        }
		
		m_gAceId = -1;
		m_sAceId = -1;
		m_mvpId = -1;
    }

    /// <summary>
    /// 检查各阵营人数是否已达到最小要求
    /// 注意：观战时没有battle_info,直接返回
    /// </summary>
    public bool canStart
    {
        get
        {
            // Starts true, so a missing battle_info yields true; camp 6 is exempt from the
            // minimum. Example: CampPlayersMin 2 with camps of 2 and 1 players gives false.
            bool bRet = true;
            if (battle_info != null)
            {
                foreach (SBattleCamp camp in battle_info.camps)
                {
                    if (camp.players.Count < WorldManager.singleton.gameRuleLine.CampPlayersMin && camp.camp != 6)
                    {
                        bRet = false;
                        break;
                    }
                }
            }
            return bRet;
        }
    }

    /// <summary>
    /// Order matters here: state and info are created, rule values and channel types copied, award
    /// data reset, camps initialised from the message, then players and spectators added, and only
    /// then is the state event dispatched.
    /// </summary>
    internal void initData(toc_fight_game_info proto)
    {
        p_fight_state pState = proto.state;

        // bag_selected survives a new game only when isBow is set.
        if (!WorldManager.singleton.isBow)
        {
            bag_selected = false;
        }
        _battle_state = new SBattleState();
        _battle_state.updateData(pState);
        _battle_info = new SBattleInfo();
        _battle_info.bomb_point = new float[] { };
        _battle_info.is_set_once = true;
        _battle_info.round_time = proto.round_time;
        _battle_info.spectator_switch = proto.spectator_switch;
        _battle_info.round_total_time = WorldManager.singleton.gameRuleLine.Time_play;
        _battle_info.win_param = WorldManager.singleton.gameRuleLine.WinParam;

		string fightType = WorldManager.singleton.fightType;
		// Example: "a#b" gives channel "a" and sub type "b"; "a" gives "a" and ""; a null or empty
		// fightType gives "" for both.
		string[] typeArr = !string.IsNullOrEmpty (fightType) ? fightType.Split ("#".ToCharArray ()) : null;
		_battle_info.channel_type = typeArr != null && typeArr.Length > 0 ? typeArr [0] : "";
        _battle_info.channel_sub_type = typeArr != null && typeArr.Length > 1 ? typeArr[1] : "";

        m_mvpId = 0;
        m_gAceId = 0;
        m_sAceId = 0;
		m_mvpAndAceData = new List<MvpAndAceData> ();
		m_killNumRankDataDic = new Dictionary<int, List<KillNumRankData>> ();
        _battle_info.InitCamp(proto);
        for (int i = 0; i < proto.list.Length; i++)
        {
            AddPlayer(proto.list[i]);
        }

        for (int i = 0; i < proto.spectator_list.Length; i++)
        {
            _battle_info.AddSpecator(proto.spectator_list[i], true);
        }
        // Dispatched last so listeners see the fully filled battle info.
        GameDispatcher.Dispatch(GameEvent.PROXY_PLAYER_FIGHT_STATE, Singleton<PlayerBattleModel>.Instance.battle_state);
    }

	/// <summary>
	/// Award recomputation only runs in battle UI with battle info present.
	/// </summary>
	public void Update()
	{
        if (UIManager.IsBattle() && _battle_info != null)
		{
			UpdateMvpAceData ();
		}
	}

    /// <summary>
    /// Each state change stops the looping UI sound; state 3 additionally calls GameRoundEnd on
    /// every known player.
    /// </summary>
    internal void UpdateBattleState(p_fight_state pState)
    {
        AudioManager.StopUISoundLoop();
        if (_battle_state != null)
        {
            _battle_state.updateData(pState);
        }
        if (_battle_info != null)
        {
            _battle_info.UpdateBattleState(pState);
        }
        if (pState.state == 3)//round_end
        {
            foreach (var c in WorldManager.singleton.allPlayer)
            {
                c.Value.GameRoundEnd();
            }
        }
    }

    /// <summary>
    /// Diamond price of doubling the reward, looked up by how many times the role has already
    /// doubled.
    /// </summary>
    public int double_cost { get { return ConfigManager.GetConfig<ConfigDoubleRewardCost>().getCostData(PlayerSystem.roleData.double_reward_times).Diamond; } }

    public SBattleState battle_state { get { return _battle_state; } }

    public SBattleInfo battle_info { get { return _battle_info; } }

    /// <summary>
    /// Copies each camp's players into pooled KillNumRankData entries in camp order. Surplus
    /// entries are reset instead of removed, so a list never shrinks. Example: a list of 5 entries
    /// for a camp now holding 3 players refreshes entries 0 to 2, resets 3 and 4 and keeps a count
    /// of 5.
    /// </summary>
    private void UpdateKillNumRankData()
    {
        SBattleCamp camp = null;
        for (int j = 0; j < _battle_info.camps.Count; j++)
        {
            camp = _battle_info.camps[j];
            if(!m_killNumRankDataDic.ContainsKey(camp.camp))
            {
                m_killNumRankDataDic.Add(camp.camp, new List<KillNumRankData>());
            }
            List<KillNumRankData> dataList = m_killNumRankDataDic[camp.camp];

            int count = camp.players.Count;
            for (int i = 0; i < count; ++i)
            {
                if(dataList.Count <= i)
                {
                    dataList.Add(new KillNumRankData());
                }

                KillNumRankData rankData = dataList[i];
                SBattlePlayer sPlayer = camp.players[i];
                rankData.id = sPlayer.actor_id;
                rankData.name = sPlayer.name;
                rankData.killNum = sPlayer.kill;
                rankData.score = sPlayer.score;

                BasePlayer player = WorldManager.singleton.GetPlayerById(rankData.id);
                // Fraction of health, 0 when the player is not found, has no serverData or MaxHp
                // is not positive. Example: CurHp 30, MaxHp 120 gives 0.25.
                rankData.curHpPercent = (player != null && player.serverData != null ? (player.MaxHp > 0 ? (float)player.CurHp / player.MaxHp : 0) : 0);
            }

            for(int i = count; i < dataList.Count; i++)
            {
                KillNumRankData rankData = dataList[i];
                rankData.reset();
            }
        }
    }

    /// <summary>
    /// Refreshes the cache first; returns null for a camp id not in the battle, otherwise the
    /// cached list itself, including reset trailing entries.
    /// </summary>
    public List<KillNumRankData> GetKillNumRankDataList(int camp)
    {
        UpdateKillNumRankData();
        if (!m_killNumRankDataDic.ContainsKey(camp))
        {
            return null;
        }

        return m_killNumRankDataDic[camp];
    }

    public bool CheckRoundWin(int playerID)
    {
	    if (string.IsNullOrEmpty(WorldManager.singleton.gameRule))
	    {
			return false;
	    }

	    ConfigGameRuleLine rule = WorldManager.singleton.gameRuleLine;
	    // Kill-ranked rule: the watched player wins when their kill count equals or beats the
	    // highest kill count. Example: kills 5, 7, 7 with the watched player at 7 gives true. A
	    // watched id not found keeps score 0, which wins only if nobody has a kill.
	    if (rule.WinType == ConstGameWin.PLAYERKILL)
        {
            int score = 0;
            int maxScore = 0;
            int lookID = 0;
            // When viewing a battle the caller's player id is used; a non-positive id is logged
            // and leaves lookID at 0.
            if (WorldManager.singleton.isViewBattleModel)
            {
                if (playerID > 0)
                {
                    lookID = playerID;
                }
                else
                {
                    Logger.Error("CheckRoundWin, selected player: " + playerID);
                }
            }
            else
            {
                lookID = WorldManager.singleton.myid;
            }
            foreach (SBattleCamp camp in _battle_info.camps)
            {
                foreach (var player in camp.players)
                {
                    if (player.actor_id == lookID)
                    {
                        score = player.kill;
                    }
                    if (player.kill > maxScore)
                    {
                        maxScore = player.kill;
                    }
                }
            }
            return score >= maxScore;
        }
        else
        {
            // Other rules compare a camp with last_win. In view mode the given player, or
            // curPlayer for a non-positive id, is used, and camp 6 replaces the camp when the main
            // player's actor type is SPY_POOR_TRS. A missing player is logged and falls through to
            // the main-player check.
            if (WorldManager.singleton.isViewBattleModel)
            {
                BasePlayer p = playerID > 0 ? WorldManager.singleton.GetPlayerById(playerID) : WorldManager.singleton.curPlayer;
                if (p != null)
                {
                    int camp = MainPlayer.singleton.serverData.actor_type == (int)EActorType.SPY_POOR_TRS ? 6 : p.Camp;
                    return p != null && camp == _battle_state.last_win;
                }
                else
                {
                    Logger.Error("CheckRoundWin, selected player: " + playerID);
                }

            }
            if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null)
            {
                // Only the Spy game type maps a SPY_POOR_TRS main player to camp 6; other types
                // use the main player's own camp.
                int camp = rule.GameType == ConstGameType.Spy ? (MainPlayer.singleton.serverData.actor_type == (int)EActorType.SPY_POOR_TRS ? 6 : MainPlayer.singleton.Camp) : MainPlayer.singleton.Camp;
                return _battle_state.last_win == camp;
            }
            
        }
        return false;
    }

    /// <summary>
    /// For non kill-ranked rules the player's camp must equal final_win, and final_win 0 also
    /// counts as a win when IsDeuceWin is 1. Kill-ranked rules reuse CheckRoundWin.
    /// </summary>
    public bool CheckGameWin(int playerID)
    {
		if (string.IsNullOrEmpty (WorldManager.singleton.gameRule))
		{
			return false;
		}

        ConfigGameRuleLine rule = WorldManager.singleton.gameRuleLine;
        if (rule.WinType != ConstGameWin.PLAYERKILL)
        {
            if (WorldManager.singleton.isViewBattleModel)
            {
                BasePlayer p = (playerID > 0) ? WorldManager.singleton.GetPlayerById(playerID) : WorldManager.singleton.curPlayer;
                if (p != null)
                {
                    return p != null && (p.Camp == _battle_state.final_win || (WorldManager.singleton.gameRuleLine.IsDeuceWin == 1 && _battle_state.final_win == 0));
                }
                else
                {
                    Logger.Error("CheckGameWin, selected player: " + playerID);
                }

            }
            return MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && (_battle_state.final_win == MainPlayer.singleton.Camp ||
                (WorldManager.singleton.gameRuleLine.IsDeuceWin == 1 && _battle_state.final_win == 0));
        }
        else
        {
            return CheckRoundWin(playerID);
        }
    }

    /// <summary>
    /// 根据玩家ID获取选择的僵尸数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int getPlayerZombieData(int id){
        // Linear search returning the 1-based slot holding id, or 0 when absent. Example: zombies
        // [7, 12] with id 12 returns 2.
        if (zombie_data != null) {
            for (int i = 0; i < zombie_data.Length; ++i) {
                if (zombie_data [i] == id) {
                    return i + 1;
                }
            }
        }
        return 0;
    }

    public SBattlePlayer GetKingSolo()
    {
        // The solo threshold is the sum of SoloNeedKill over all king rules. Example: rules
        // needing 3, 4 and 5 give 12. The first player in camp order at or above it is returned.
        int score = 0;
        ConfigKing config = ConfigManager.GetConfig<ConfigKing>();
        foreach(TDGunKingRule rule in config.m_dataArr)
        {
            score += rule.SoloNeedKill;
        }
        foreach (SBattleCamp camp in _battle_info.camps)
        {
            foreach(SBattlePlayer p in camp.players)
            {
                if(p.kill >= score)
                {
                    return p;
                }
            }
        }
        return null;
    }

    public void ShowKickOutVotePanel(int pro = 0, int con = 0, int sec = 0)
    {
        // Nothing is shown unless a vote has begun.
        toc_fight_begin_vote_kick proto = m_proto;
        if(proto == null)
        {
            return;
        }
        bool showVote = true;
        // The kicked player and the sponsor get the panel without voting enabled.
        if (proto.kicked_player_id == MainPlayer.singleton.PlayerId || proto.sponsor_id == MainPlayer.singleton.PlayerId)
        {
            showVote = false;
        }
        else
        {
            showVote = true;
        }

        object[] param = new object[] { proto.kicked_player_name, proto.reason, proto.sponsor_name, pro, con, sec, showVote };
        // An open panel is refreshed in place; otherwise a new one is popped.
        if (UIManager.IsOpen<PanelBattleKickInfo>())
        {
            UIManager.GetPanel<PanelBattleKickInfo>().refresh(param);
        }
        else
        {
            UIManager.PopPanel<PanelBattleKickInfo>(param, false, null, LayerType.POP, 0.75f);
        }
    }

    public bool isShowMVPAndACE
    {
        // Awards are not computed in hide or survival-type modes.
        get{return !WorldManager.singleton.isHideModeOpen && !WorldManager.singleton.isSurvivalTypeModeOpen;}
    }

	/// <summary>
	/// Accumulates frame time so the award pass runs at most once per second. Example: at 60 fps
	/// about 60 frames go by between passes.
	/// </summary>
	float m_tick = 0;
	private void UpdateMvpAceData()
	{
        
		if (!isShowMVPAndACE)
		{
			return;
		}

		m_tick += Time.deltaTime;
		if (m_tick >= 1) 
		{
			m_tick = 0;
		}
		else
		{
			return;
		}

		// Flattens every camp's players into one list so awards compare across camps.
		List<SBattleCamp> cams = _battle_info.camps;
		for (int n=0; n<cams.Count; ++n) 
		{
			int playerLen = cams[n].players.Count;
			for (int m=0; m<playerLen; ++m) 
			{
				SBattlePlayer player = cams[n].players[m];
				m_mvpAndAceData.Add (new MvpAndAceData (){ID = player.actor_id, Score = player.score, KillNum = player.kill, DeathNum = player.death_num, Name = player.name});
			}
		}

		// MVP order: score descending, then kills descending, then deaths ascending. Example: A
		// with 30 score, 5 kills, 2 deaths and B with 30, 5, 1 puts B first.
		m_mvpAndAceData.Sort (delegate(MvpAndAceData a, MvpAndAceData b) {
			if(b.Score != a.Score)
			return b.Score - a.Score;
			else if(b.KillNum != a.KillNum)
			return b.KillNum - a.KillNum;
			else
			return a.DeathNum - b.DeathNum;
		});

		MvpAndAceData mvp = m_mvpAndAceData.FirstOrDefault (); // 得到MVP
        // A top score of 0 leaves the previous MVP id in place.
        if(mvp != null && mvp.Score != 0)
		m_mvpId = mvp.ID;

		// ACE order ignores score: kills descending, then deaths ascending.
		m_mvpAndAceData.Sort (delegate(MvpAndAceData a, MvpAndAceData b) { 
        	if(b.KillNum != a.KillNum)
				return b.KillNum - a.KillNum;
			else
				return a.DeathNum - b.DeathNum;
        });
		MvpAndAceData data = null;
		int len = m_mvpAndAceData.Count;
		// Only the first two places are examined; each sets its ACE id only with nonzero kills,
		// otherwise the previous id stays.
		for (int i = 0; i < len; ++i) 
		{
			data = m_mvpAndAceData[i];
			if (i > 1)
            {
				break;
            }
            if (i == 0 && data.KillNum != 0)
            {
				m_gAceId = data.ID;
            }
            else if (i == 1 && data.KillNum != 0)
            {
				m_sAceId = data.ID;
            }
		}// 得到Ace ab
		// Cleared so the next pass starts from fresh stats instead of adding duplicates.
		m_mvpAndAceData.Clear ();
	}

    /// <summary>
    /// Returns an empty string when no spectator has that id.
    /// </summary>
    public string GetSpecatorName(long id)
    {
        for (int i = 0; i < _battle_info.spectators.Count; i++)
        {
            if (_battle_info.spectators[i].id == id)
            {
                return _battle_info.spectators[i].name;
            }
        }
        return "";
    }
	public int MVP
	{
		get {return m_mvpId;}
	}

	public int GoldACE
	{
		get {return m_gAceId;}
	}

	public int SilverACE
	{
		get {return m_sAceId;}
	}

	public bool CanVoteKick
	{
		get{return m_canVoteKick;}
	}

    /// <summary>
    /// Reads and writes straight through to battle_info, so it needs initData to have run.
    /// </summary>
    public int bombHolder { get { return battle_info.bomb_holder; } set { battle_info.bomb_holder = value; } }

    /// <summary>
    /// Stops the looping UI sound and empties each cached rank list, then the cache itself; the
    /// dictionary stays allocated so later rank requests still work.
    /// </summary>
    public void clear()
    {
        AudioManager.StopUISoundLoop();
        if(m_killNumRankDataDic != null)
        {
            foreach (KeyValuePair<int, List<KillNumRankData>> keyValue in m_killNumRankDataDic)
            {
                keyValue.Value.Clear();
            }
            m_killNumRankDataDic.Clear();
        }
    }

    #region 操作请求协议
    /// <summary>
    /// Sends only the chosen index; zombie_data changes when a select-zombie message arrives.
    /// </summary>
    public void TosSelectZombie(int idx){
        tos_fight_select_zombie proto = new tos_fight_select_zombie ();
        proto.index = idx;
        NetLayer.Send (proto);
    }

    /// <summary>
    /// Plays the skill sound and sends the use. Positions and targets come from the skill manager
    /// when it provides effect parameters, otherwise empty arrays are sent. floor_pos is the ground
    /// point under the main player, or the zero vector with no main player, and timeStamp is
    /// seconds since level load.
    /// </summary>
    public void TosUseSkill(int code)
    {
        AudioManager.PlayFightUISound("bioUseSkill");
        // 添加角色的技能使用上传参数
        SkillEffectParam effectParam = null;
        if (MainPlayer.singleton != null && MainPlayer.singleton.skillMgr != null)
        {
            effectParam = MainPlayer.singleton.skillMgr.GetSkillEffectParam(code);
        }

        Vector3 floorPos = MainPlayer.singleton != null ? SceneManager.GetGroundPoint(MainPlayer.singleton.position) : Vector3.zero;
        if (effectParam == null)
        {
            NetLayer.Send(new tos_fight_use_skill()
            {
                skill_id = code,
                pos = new float[] { },
                target_ids = new int[] { },
                floor_pos = new float[] { floorPos.x, floorPos.y, floorPos.z },
                timeStamp = Time.timeSinceLevelLoad
            });
        }
        else
        {
            NetLayer.Send(new tos_fight_use_skill()
            {
                skill_id = code,
                pos = effectParam.pos,
                target_ids = effectParam.target_ids,
				floor_pos = new float[] { floorPos.x, floorPos.y, floorPos.z },
				timeStamp = Time.timeSinceLevelLoad
            });
        }
    }

    /// <summary>
    /// Same pattern for weapon awaken skills, using the awaken effect parameters, with no sound,
    /// floor position or timestamp.
    /// </summary>
    public void TosUseWeaponSkill(int code)
    {
        // 添加角色的技能使用上传参数
        SkillEffectParam effectParam = null;
        if (MainPlayer.singleton != null && MainPlayer.singleton.skillMgr != null)
        {
            effectParam = MainPlayer.singleton.skillMgr.GetWeaponAwakenSkillEffectParam(code);
        }

        if (effectParam == null)
        {
            NetLayer.Send(new tos_fight_weapon_awaken_skill()
            {
                awaken_id = code,
                pos = new float[] { },
                target_ids = new int[] { }
            });
        }
        else
        {
            NetLayer.Send(new tos_fight_weapon_awaken_skill()
            {
                awaken_id = code,
                pos = effectParam.pos,
                target_ids = effectParam.target_ids
            });
        }

    }

    /// <summary>
    /// The request carries no fields; double_cost gives the price the player would pay.
    /// </summary>
    public void TosDoubleGameReward()
    {
        tos_player_double_game_reward proto = new tos_player_double_game_reward();
        NetLayer.Send(proto);
    }
    #endregion

    /// <summary>
    /// Ignored before initData or after Release.
    /// </summary>
    internal void AddPlayer(p_fight_role pRole)
    {
        if (_battle_info != null)
        {
            _battle_info.AddPlayer(pRole);
        }
    }

    internal void RemovePlayer(int playerID)
    {
        if (_battle_info != null)
        {
            _battle_info.RemovePlayer(playerID);
        }
    }

    #region toc_fight_achieve
    /// <summary>
    /// Forwards the achievement message unchanged to listeners.
    /// </summary>
    static void Toc_fight_achieve(toc_fight_achieve proto)
    {
        GameDispatcher.Dispatch(GameEvent.PROXY_PLAYER_FIGHT_ACHIEVE, proto);
    }
    #endregion

    #region toc_fight_state
    /// <summary>
    /// Applies a server state change, then adjusts bag selection and round time, notifies
    /// listeners, and tidies the zombie panel and the main player's hit list.
    /// </summary>
    static void Toc_fight_state(toc_fight_state proto)
    {
        // Read before UpdateBattleState overwrites it, so a round change can be detected
        // afterwards.
        int lastRound = Singleton<PlayerBattleModel>.Instance.battle_state.round;
        Singleton<PlayerBattleModel>.Instance.UpdateBattleState(proto.state);
        if (Singleton<PlayerBattleModel>.Instance.battle_state.state == 0
            || Singleton<PlayerBattleModel>.Instance.battle_state.state == 1)
        {
            // In bow, survival, defend or challenge modes an existing bag choice is kept; in every
            // other case states 0 and 1 reset it.
            if ((WorldManager.singleton.isBow || WorldManager.singleton.isSurvivalModeOpen
                || WorldManager.singleton.isDefendModeOpen || WorldManager.singleton.isChallengeModeOpen)
                && Singleton<PlayerBattleModel>.Instance.bag_selected)
            {

            }
            else
            {
                Singleton<PlayerBattleModel>.Instance.bag_selected = false;
            }
            Singleton<PlayerBattleModel>.Instance.battle_info.round_time = 0;
        }
        // Zombie mode also zeroes round time in state 2.
        if (WorldManager.singleton.isZombieModeOpen && Singleton<PlayerBattleModel>.Instance.battle_state.state == 2)
        {
            Singleton<PlayerBattleModel>.Instance.battle_info.round_time = 0;
        }
        GameDispatcher.Dispatch(GameEvent.PROXY_PLAYER_FIGHT_STATE, Singleton<PlayerBattleModel>.Instance.battle_state);
        // A new round's story is played once, when the round number changes.
        GameDispatcher.Dispatch<int, bool>("battle_round_update", proto.state.round, proto.state.round != lastRound);
        // The zombie select panel is hidden once state 1 arrives in zombie-type modes.
        if (WorldManager.singleton.isZombieTypeModeOpen &&
            Singleton<PlayerBattleModel>.Instance.battle_state.state == 1 && UIManager.IsOpen<PanelZombieSelect>())
        {
            PanelZombieSelect p = UIManager.GetPanel<PanelZombieSelect>();
            p.HidePanel();
        }

        if(MainPlayer.singleton != null)
        {
            MainPlayer.singleton.m_BeAttckHarmList.Clear();
        }
    }
    #endregion

    #region toc_fight_king_camp
    /// <summary>
    /// This handler and the bomb, spectator and other info handlers below write to battle info
    /// directly, so they depend on initData having run.
    /// </summary>
    static void Toc_fight_king_camp(toc_fight_king_camp proto)
    {
        Singleton<PlayerBattleModel>.Instance._battle_info.UpdateKingCampInfo(proto);
    }
    #endregion

    #region toc_fight_bomb_info
    static void Toc_fight_bomb_info(toc_fight_bomb_info proto)
    {
        Singleton<PlayerBattleModel>.Instance._battle_info.SetBombInfo(proto);
    }
    #endregion

    #region toc_player_fight_stat
    /// <summary>
    /// Stores the "val" dictionary as the player's fight stats and passes the same dictionary to
    /// listeners.
    /// </summary>
    static void Toc_player_fight_stat(CDict data)
    {
        PlayerSystem.fightStat = data.Dict("val");
        GameDispatcher.Dispatch("proxy_player_fight_stat", data.Dict("val"));
    }
    #endregion

    #region toc_fight_select_zombie
    /// <summary>
    /// Stores the latest zombie list; in state 2 with the battle scene loaded, an open select panel
    /// is shown again, otherwise a new one is popped.
    /// </summary>
    static void Toc_fight_select_zombie(toc_fight_select_zombie data){
        Singleton<PlayerBattleModel>.Instance.zombie_data = data.zombies;

        if (SceneManager.singleton.battleSceneLoaded && Singleton<PlayerBattleModel>.Instance.battle_state.state == 2) {
            if (UIManager.IsOpen<PanelZombieSelect> ()) {
                UIManager.GetPanel<PanelZombieSelect> ().OnShow ();
                return;
            }
            else
            UIManager.PopPanel<PanelZombieSelect> (null, true, null, LayerType.POP, 0.75f);
        }
    }
    #endregion

    #region toc_fight_select_equip
    /// <summary>
    /// Detaches the scene camera before storing the equipment list on WorldManager.
    /// </summary>
    static void Toc_fight_select_equip(toc_fight_select_equip data) {
        if (SceneCamera.singleton != null)
        {
            SceneCamera.singleton.SetParent(null, false);
        }
        WorldManager.singleton.m_bagdata = data.list;
    }
    #endregion

    #region toc_fight_join_spectator
    static void Toc_fight_join_spectator(toc_fight_join_spectator proto)
    {
        Singleton<PlayerBattleModel>.Instance._battle_info.AddSpecator(proto.spectator, false);
    }
    #endregion

    #region toc_fight_leave_spectator
    static void Toc_fight_leave_spectator(toc_fight_leave_spectator proto)
    {
        Singleton<PlayerBattleModel>.Instance._battle_info.RemoveSpecator(proto.player_id);
    }
    #endregion

    #region toc_fight_king_solo
    static void Toc_fight_king_solo(toc_fight_king_solo proto)
    {
        Singleton<PlayerBattleModel>.Instance.battle_info.UpdateKingSoloInfo(proto);
    }
    #endregion
    #region toc_fight_score
    static void Toc_fight_score(toc_fight_score proto)
    {
        Singleton<PlayerBattleModel>.Instance.battle_info.UpdateScore(proto);
    }
    #endregion

    #region toc_fight_energy
    static void Toc_fight_energy(toc_fight_energy proto)
    {
        Singleton<PlayerBattleModel>.Instance.battle_info.UpdateEnergy(proto);
    }
    #endregion

    #region toc_fight_can_vote_kick
    /// <summary>
    /// The vote button is only turned on here, and only while the record panel is open; a non-empty
    /// message is shown as a tip either way.
    /// </summary>
    static void Toc_fight_can_vote_kick(toc_fight_can_vote_kick proto)
    {
		Singleton<PlayerBattleModel>.Instance.m_canVoteKick = proto.can_vote;
        if (proto.can_vote && UIManager.IsOpen<PanelBattleRecord>())
        {
            UIManager.GetPanel<PanelBattleRecord>().ShowVoteBtn(true);
        }
        if (!string.IsNullOrEmpty(proto.msg))
        {
            TipsManager.Instance.showTips(proto.msg);
        }
    }
    #endregion

    #region toc_fight_begin_vote_kick
    /// <summary>
    /// Only stores the message; the panel appears when vote updates arrive.
    /// </summary>
    static void Toc_fight_begin_vote_kick(toc_fight_begin_vote_kick proto)
    {
        Singleton<PlayerBattleModel>.Instance.m_proto = proto;
    }
    #endregion

    #region toc_fight_vote_kick
    /// <summary>
    /// Votes with no begun vote are ignored; with PanelBattle closed, hasBlockVotePanel is set
    /// instead of showing the panel.
    /// </summary>
    static void Toc_fight_vote_kick(toc_fight_vote_kick proto)
    {
		toc_fight_begin_vote_kick kickProto = Singleton<PlayerBattleModel>.Instance.m_proto;
		if(kickProto == null)
		{
			return;
		}
		if (!UIManager.IsOpen<PanelBattle>())
		{
            Singleton<PlayerBattleModel>.Instance.hasBlockVotePanel = true;
			return;
		}
		Singleton<PlayerBattleModel>.Instance.ShowKickOutVotePanel (proto.pro, proto.con, proto.remainder_sec);
    }
    #endregion

    #region toc_fight_vote_kick_result
    /// <summary>
    /// Closes the vote panel and clears m_proto, so later vote messages are ignored until a new
    /// vote begins.
    /// </summary>
    static void Toc_fight_vote_kick_result(toc_fight_vote_kick_result proto)
    {
        if(UIManager.IsOpen<PanelBattleKickInfo>())
        {
            UIManager.GetPanel<PanelBattleKickInfo>().HidePanel();
        }

		Singleton<PlayerBattleModel>.Instance.m_proto = null;

		string str = "Участники лобби" + proto.pro + " лайков " + proto.con + "Голосованием вас исключили из лобби";
		string info = "(Причина: " + proto.reason +" )";
		// When the local player is the one kicked, the transparent tip pops up after a 2 second
		// delay with type 2, the vote text and the reason.
		if(proto.is_kicked && proto.kicked_player_id == WorldManager.singleton.myid )
		{
			object[] param = new object[]{
			2,
			str,
			info
			};
			float deltayTime = 2.0f;
			System.Action showPanel = ()=>{
				UIManager.PopPanel<PanelTransparentTip>(param);
			};
			TimerManager.SetTimeOut(deltayTime, showPanel);
		}
        else
        {
            // Otherwise a tip is shown; when nobody was kicked and a reason exists, the reason is
            // parsed as an integer and used as a 1-based index into HeroNameArray.
            if (proto.is_kicked)
            {
                str = proto.kicked_player_name + " исключен из игры";
            }
            else if (proto.reason != null)
            {
                int heroType = Convert.ToInt32(proto.reason);
                string heroName = HeroCardDataManager.HeroNameArray[heroType - 1];
                str = proto.kicked_player_name + "Есть бонус Аристократии, сопр.лягать 1 раз";
            }
                
            TipsManager.Instance.showTips(str);
        }
    }

    #endregion

}
