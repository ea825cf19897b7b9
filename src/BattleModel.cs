/*
 * Holds client-side battle state built from server messages: camps with their players, a flat
 * id-to-player index, spectators, round timing and bomb target data. SBattleInfo.InitCamp builds
 * the camp list from a game-info message. AddPlayer, RemovePlayer and UpdatePlayerState then keep
 * each camp's players list and m_allPlayers pointing at the same SBattlePlayer objects.
 * UpdateBattleState, killInfo and the king-camp updates adjust per-camp and per-player counters in
 * place. Many mutations end by dispatching a named GameDispatcher event so listeners can refresh;
 * player lookups go through the dictionary, while camp lookups scan the camps list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 观战人员信息
/// </summary>
public class SBattleSpectator
{
    public long			id;				//id
    public int			icon;			//头像
    public string		name;			//名字
    public int			level;			//等级
    public int			campId;			//军团id
    public string		campName;		//军团名称
}

/// <summary>
/// One camp's roster and counters; round_kill counts kills within the current round only and is
/// zeroed when a new round starts.
/// </summary>
public class SBattleCamp
{
    public List<SBattlePlayer> players = new List<SBattlePlayer>();
    public int camp;
    public int startCamp;
    public int win;
    public int round_kill;
    public int king_camp_score; //王者军团积分
    public int king_camp_cur_kill; //王者军团当前杀死人数
    public int score;//战场积分

    /// <summary>
    /// A null message leaves every counter at zero; SBattleInfo.AddPlayer relies on this to create
    /// an empty camp and then assigns camp itself.
    /// </summary>
    internal SBattleCamp(p_camp_info pCampInfo)
    {
        if (pCampInfo == null)
            return;

        camp = pCampInfo.camp;
        win = pCampInfo.win;
        // The round count is derived from totals, e.g. kill 15 with round_begin_kill 12 gives
        // round_kill 3.
        round_kill = pCampInfo.kill - pCampInfo.round_begin_kill;
        king_camp_score = pCampInfo.king_camp_score;
        king_camp_cur_kill = pCampInfo.king_camp_cur_kill;
        score = pCampInfo.score;
    }

    /// <summary>
    /// Duplicates are matched on actor_id against the role id and rejected with null, so callers
    /// must not index a null result.
    /// </summary>
    internal SBattlePlayer AddPlayer(p_fight_role pRole)
    {


        for (int i = 0; i < players.Count; ++i)
        {
            if (players[i].actor_id == pRole.id)
            {
                Logger.Error("SBattleCamp AddPlayer Duplicated! id = " + pRole.id);
                return null;
            }
        }
            


        SBattlePlayer player = new SBattlePlayer(pRole);
        player.start_camp = pRole.start_camp;
        players.Add(player);

        return player;
    }

    /// <summary>
    /// The current kill counter restarts at 0 for the new score; killInfo increments it again as
    /// kills arrive.
    /// </summary>
    internal void UpdateKingCampData(p_king_camp_info data)
    {
        this.king_camp_score = data.king_camp_score;
        this.king_camp_cur_kill = 0;
        Logger.Log("UpdateKingCampData " + data.king_camp_score);
    }
}

public class SBattleInfo
{
    public List<SBattleCamp> camps = new List<SBattleCamp>();
    /// <summary>
    /// Keyed by the role id and holding the same objects as the camps' player lists, so moving a
    /// player between camps needs no change here.
    /// </summary>
    public Dictionary<int, SBattlePlayer> m_allPlayers = new Dictionary<int, SBattlePlayer>();
    public List<SBattleSpectator> spectators = new List<SBattleSpectator>();
    public string channel_type;
    public string channel_sub_type;
    public int win_param;
    /// <summary>
    /// round_time_local is the realtime instant the round effectively began, so elapsed time keeps
    /// advancing between server updates.
    /// </summary>
    private float m_round_time;
    private float round_time_local;
    private int m_round_total_time;
    private bool m_spectator_switch;
    public int king_camp_last_win;           //上一轮王者军团上榜次数
    public int bomb_holder;              //爆炸队伍
    public float[] bomb_point;           //爆炸目标点
    public bool is_set_once;            //炸弹目标点是否总是点随机出的 false:有自动规则随机 true：总是点随机

    /// <summary>
    /// Compares the new target point with the stored one element by element; the "game_bomb_point"
    /// event fires only when the length or any coordinate differs, while holder and point are
    /// always overwritten.
    /// </summary>
    internal void SetBombInfo(toc_fight_bomb_info proto)
    {
        bool point_chg = false;
        if (proto.bomb_point.Length != bomb_point.Length)
        {
            point_chg = true;
        }else
        {
            for (int i = 0; i < proto.bomb_point.Length;++i)
            {
                if(proto.bomb_point[i]!=bomb_point[i])
                {
                    point_chg = true;
                    break;
                }
            }
        }

        bomb_point = proto.bomb_point;
        bomb_holder = proto.bomb_holder;
        Logger.Log("SetBombInfo BombHolder = " + bomb_holder + " BombPoint = " + VectorHelper.ToVector3(bomb_point));

        if (point_chg)
        {
            Logger.Log("BombPoointChanged");
            GameDispatcher.Dispatch("game_bomb_point");
        }
    }

    public bool spectator_switch
    {
        set
        {
            m_spectator_switch = value;
        }
        get
        {
            return m_spectator_switch;
        }
    }

    /// <summary>
    /// Setting stores an offset rather than the value, e.g. setting 10 at realtime 100 stores 90,
    /// and reading at realtime 105 returns 15.
    /// </summary>
    public float round_time 
    {
        set
        {
            m_round_time = value;
            round_time_local = Time.realtimeSinceStartup - value;
        }
        get
        {
            return Time.realtimeSinceStartup - round_time_local;
        }
    }

    /// <summary>
    /// Example: total 180 and elapsed 15 give 165; the result goes negative once elapsed time
    /// passes the total.
    /// </summary>
    public float round_time_left
    {
        get
        {
            return m_round_total_time - this.round_time;
        }
    }

    /// <summary>
    /// Write-only; the stored total is read only through round_time_left.
    /// </summary>
    public int round_total_time 
    { 
        set
        {
            m_round_total_time = value;
        }
    }
    /// <summary>
    /// Returns null for an id that is not indexed.
    /// </summary>
    public SBattlePlayer GetPlayer(int id)
    {
        SBattlePlayer player = null;
        m_allPlayers.TryGetValue(id, out player);
        return player;
    }

    /// <summary>
    /// Linear scan returning the first camp with a matching id, or null.
    /// </summary>
    public SBattleCamp GetCamp(int camp)
    {
        for (int i = 0; i < camps.Count; ++i)
        {
            if (camps[i].camp == camp)
                return camps[i];
        }

        return null;
    }

    /// <summary>
    /// Finds the camp by the role's camp id or creates an empty one, then adds the player.
    /// startCamp is overwritten by every added player's start_camp. The index gains the player only
    /// when the camp accepted it and the id is new, but the update event fires in every case.
    /// </summary>
    internal void AddPlayer(p_fight_role pRole)
    {
        int camp = pRole.camp;

        SBattleCamp tCamp = null;
        for (int i = 0; i < camps.Count; ++i)
        {
            if (camps[i].camp == camp)
            {
                tCamp = camps[i];
                break;
            }
        }

        if (tCamp == null)
        {
            tCamp = new SBattleCamp(null);
            tCamp.camp = camp;
            camps.Add(tCamp);
            Logger.Log("AddPlayer Camp = " + camp);

        }

        tCamp.startCamp = pRole.start_camp;
        var player = tCamp.AddPlayer(pRole);
        if (player!=null && !m_allPlayers.ContainsKey(pRole.id))
        {
            m_allPlayers.Add(pRole.id, player);
        }

        GameDispatcher.Dispatch("battle_model_camp_update");
    }

    /// <summary>
    /// Removes the first match found across camps and stops scanning; the index entry is removed
    /// and the event fires even if no camp held the id.
    /// </summary>
    public void RemovePlayer(int playerID)
    {
        SBattlePlayer playerLeave = null;

        for (int i = 0; i < camps.Count; ++i)
        {
            for (int j = 0; j < camps[i].players.Count; ++j)
            {
                if (camps[i].players[j].actor_id == playerID)
                {
                    playerLeave = camps[i].players[j];
                    camps[i].players.RemoveAt(j);
                    break;
                }
            }

            if (playerLeave != null)
            {
                break;
            }
        }
        m_allPlayers.Remove(playerID);
        GameDispatcher.Dispatch("battle_model_camp_update");
    }

    /// <summary>
    /// For each state entry, a player already in the reported camp, or reported with camp 6, stays
    /// put. Otherwise it is removed from its current camp and appended to the camp whose id
    /// matches. One update event is dispatched per message, whatever moved.
    /// </summary>
    internal void UpdatePlayerState(toc_fight_actorstate proto)
    {
        bool campChanged = false;
        SBattlePlayer playerChanged = null;

        for (int i = 0; i < proto.list.Length; ++i)
        {
            p_actor_state_toc pStat = proto.list[i];
            // Reset per entry so a player moved for an earlier entry is not re-added to this
            // entry's camp.
            playerChanged = null;

            for (int j = 0; j < camps.Count; ++j)
            {
                for (int k = 0; k < camps[j].players.Count; ++k)
                {
                    if (camps[j].players[k].actor_id == pStat.id)
                    {
                        if (camps[j].camp == pStat.camp || pStat.camp == 6)
                        {
                            break;
                        }

                        playerChanged = camps[j].players[k];
                        camps[j].players.RemoveAt(k);
                        break;
                    }
                }

                if (playerChanged != null)
                {
                    break;
                }
            }

            if (playerChanged != null)
            {
                for (int j = 0; j < camps.Count; ++j)
                {
                    if (camps[j].camp == pStat.camp)
                    {
                        camps[j].players.Add(playerChanged);
                        break;
                    }
                }

                campChanged = true;
            }
        }

        GameDispatcher.Dispatch("battle_model_camp_update");
    }

    /// <summary>
    /// A spectator id already present is logged and ignored without dispatching "spectator_join".
    /// </summary>
    internal void AddSpecator(p_fight_spectator pSpecator,bool init)
    {
        for(int i=0;i<spectators.Count;++i)
        {
            if (spectators[i].id == pSpecator.player_id)
            {
                Logger.Warning("Duplicated Spector, ID = " + pSpecator.player_id);
                return;
            }
        }

        SBattleSpectator spec = new SBattleSpectator();
        spec.id = pSpecator.player_id;
        spec.name = pSpecator.name;
        spec.level = pSpecator.level;
        spec.icon = pSpecator.icon;
        spec.campName = pSpecator.corps_name;
        spec.campId = pSpecator.corps_id;

        spectators.Add(spec);
        Logger.Log("AddSpecator id=" + spec.id + "   name=" + spec.name);

        GameDispatcher.Dispatch<long>("spectator_join", pSpecator.player_id);
    }

    /// <summary>
    /// "spectator_leave" is dispatched even when no spectator had this id.
    /// </summary>
    public void RemoveSpecator(long playerID)
    {
        for (int i = 0; i < spectators.Count; ++i)
        {
            if (spectators[i].id == playerID)
            {
                spectators.RemoveAt(i);
                break;
            }
        }
        Logger.Log("RemoveSpecator id=" + playerID);
        GameDispatcher.Dispatch<long>("spectator_leave", playerID);
    }

    /// <summary>
    /// Discards all existing camps and builds one per message entry with counters taken from it;
    /// the new camps start with no players, so players arrive later through AddPlayer.
    /// </summary>
    internal void InitCamp(toc_fight_game_info proto)
    {
        var pArr = proto.camps;
        string str = "Camp ";

        camps.Clear();
        SBattleCamp tCamp = null;

        for (int i = 0; i < pArr.Length; ++i)
        {
            tCamp = new SBattleCamp(pArr[i]);
            camps.Add(tCamp);
            str += tCamp.camp;
        }
        this.king_camp_last_win = proto.king_camp_last_win;
    }

    /// <summary>
    /// State 2 zeroes round_kill for every camp and every player in it; state 3 credits wins using
    /// last_win.
    /// </summary>
    internal void UpdateBattleState(p_fight_state pState)
    {
        //进入战斗变回合
        if (pState.state == 2)
        {
            for (int i = 0; i < camps.Count; ++i)
            {
                camps[i].round_kill = 0;
                for (int j = 0; j < camps[i].players.Count; j++)
                {
                    camps[i].players[j].round_kill = 0;
                }
            }
        }

        //战斗变成 数据确认
        if (pState.state == 3)
        {
            // Worked cases: last_win equal to a camp id other than 6 gives that camp one win and
            // ends the loop; last_win 6 with spy mode on gives every camp one win; last_win 0 with
            // IsDeuceWin 1 gives each camp one win, e.g. camps 1 and 2 both gain one.
            for (int i = 0; i < camps.Count; ++i)
            {
                if (camps[i].camp == pState.last_win && pState.last_win != 6)
                {
                    camps[i].win++;
                    break;
                }
                else if (WorldManager.singleton.isSpyModeOpen && pState.last_win == 6)
                {
                    camps[i].win += 1;
                }
                else if(WorldManager.singleton.gameRuleLine.IsDeuceWin == 1 && pState.last_win == 0)
                {
                    camps[i].win += 1;
                }
            }
        }
    }

    /// <summary>
    /// Entries whose camp id matches no existing camp are ignored; king_camp_last_win is updated
    /// regardless.
    /// </summary>
    internal void UpdateKingCampInfo(toc_fight_king_camp proto)
    {
        for (var i = 0; i < proto.camps.Length; i++)
        {
            for (var j = 0; j < camps.Count; j++)
            {
                if (camps[j].camp == proto.camps[i].camp)
                {
                    camps[j].UpdateKingCampData(proto.camps[i]);
                    break;
                }
            }
        }
        king_camp_last_win = proto.king_camp_last_win;
    }
    internal void PlayerKilled(toc_fight_actor_die proto)
    {
        killInfo(proto);
    }

    /// <summary>
    /// Victims that are unknown or in the quit state change nothing. Otherwise the victim's
    /// death_num rises and a different killer gains kill and round_kill, with the killer's camp
    /// also gaining round_kill and king_camp_cur_kill. A self-kill instead credits every other
    /// camp, e.g. with three camps a suicide in camp 1 adds one to camps 2 and 3.
    /// </summary>
    private void killInfo(object obj)
    {
        toc_fight_actor_die proto = obj as toc_fight_actor_die;
        SBattlePlayer p = this.GetPlayer(proto.actor_id);

        if (p == null)
        {
            return;
        }

        if (p.state == (int)EPlayerState.PS_Quit)
            return;


        if ( p != null )
        {
            p.death_num++;
        }

        SBattlePlayer kl = this.GetPlayer(proto.killer);
        if( kl != null )
        {
            if (proto.killer != proto.actor_id)
            {
                kl.kill++;
                kl.round_kill++;
                // The camp is looked up by the killer's own camp field, not by the list that holds
                // the player.
                SBattleCamp kc = this.GetCamp(kl.camp);
                if( kc != null )
                {
                    //Dota模式，战场击杀统计规则（将玩家强制离开战场的信息排除）
                    if (WorldManager.singleton.isDotaModeOpen)
                    {
                        // In Dota mode the camp's round_kill rises only when both victim and
                        // killer have a positive player_id, yet king_camp_cur_kill still rises.
                        if (p != null && p.player_id > 0 && kl.player_id > 0)
                        {
                            kc.round_kill++;
                        }
                    }
                    else
                    {
                        kc.round_kill++;
                    }
                    kc.king_camp_cur_kill++;
                }
            }
            else//自杀，触发扣分
            {
                int selfCamp = kl.camp;
                for (var i = 0; i < camps.Count; i++)
                {
                    if (camps[i].camp != selfCamp)
                    {
                        SBattleCamp camp = camps[i];
                        camp.round_kill++;
                        camp.king_camp_cur_kill++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Copies each entry's king_cur_seq to the matching player by scanning the camp lists; ids with
    /// no player are skipped.
    /// </summary>
    internal void UpdateKingSoloInfo(toc_fight_king_solo proto)
    {
        SBattlePlayer hPlayer = null;
        bool found; ;
        for (int i = 0; i < proto.list.Length; i++)
        {
            found = false;
            for (int j = 0; j < camps.Count; j++)
            {
                for (int k = 0; k < camps[j].players.Count; k++)
                {
                    hPlayer = camps[j].players[k];
                    if (proto.list[i].actor_id == hPlayer.actor_id)
                    {
                        found = true;
                        hPlayer.king_weapon_seq = proto.list[i].king_cur_seq;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unknown actor ids are skipped; the event carries the whole message even if no player
    /// matched.
    /// </summary>
    internal void UpdateScore(toc_fight_score proto)
    {
        SBattlePlayer hPlayer = null;
        for (int i = 0; i < proto.list.Length; i++)
        {
            hPlayer = this.GetPlayer(proto.list[i].actor_id);
            if(hPlayer!=null)
            {
                hPlayer.score = proto.list[i].score;
            }
        }
        GameDispatcher.Dispatch<toc_fight_score>("player_score_update", proto);
    }

    /// <summary>
    /// Energy is taken from each entry's score field; unknown actor ids are skipped and the event
    /// still fires.
    /// </summary>
    internal void UpdateEnergy(toc_fight_energy proto)
    {
        SBattlePlayer hPlayer = null;
        for (int i = 0; i < proto.list.Length; i++)
        {
            hPlayer = this.GetPlayer(proto.list[i].actor_id);
            if (hPlayer != null)
            {
                hPlayer.fight_energy = proto.list[i].score;
            }
        }
        GameDispatcher.Dispatch<toc_fight_energy>("player_energy_update", proto);
    }

    public bool is_singlerule()
    {
        return channel_type == BattleModelHelper.SINGLE_RULE;
    }

    /// <summary>
    /// True for either maze channel type defined in BattleModelHelper.
    /// </summary>
    public bool is_maze()
    {
        return channel_type == BattleModelHelper.MAZE || channel_type == BattleModelHelper.SEMI_MAZE;
    }
}

/// <summary>
/// Channel type strings compared against channel_type by is_singlerule and is_maze.
/// </summary>
public class BattleModelHelper
{
    public const string SINGLE_RULE = "singlerule";
    public const string MAZE = "maze";
    public const string SEMI_MAZE = "semimaze";
}
