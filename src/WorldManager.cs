/*
 * Keeps the client-side state of one battle and routes the server's fight messages to the players
 * they concern. The static Toc_ handlers look up players through the singleton by fight id and
 * either act on them at once or pass the message to the player's Act. A battle starts with
 * Toc_fight_enter, which opens UDP, then runs OnEnterGame to reset resources, store the room
 * handle and the rule and map config lines, and start loading the scene. Toc_fight_game_info then
 * runs OnGameInfo, which builds the main, other and watch players from the role list and attaches
 * the mode behaviours. Most mode predicates compare gameType with a fixed string. ExitS and
 * ReleaseAllPlayerRes tear this state down again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界管理器
/// 负责管理游戏世界中的所有角色和游戏状态
/// </summary>
public class WorldManager
{
    public static string[] CAMP_NAME = new string[5] { "Свободно", "Коалиция", "Повстанцы", "Мутант", "Вещи" };
    public static string[] CAMP_COLOR = new string[5] { "#00d2ff", "#ff8a00", "#00d2ff", "#00d2ff", "#00d2ff" };

    public const string GUIDE_LEVEL = "guide_level";

    /// <summary>
    /// The values skip 5 and 7 to 10, so the enum can't be treated as a dense range starting at
    /// zero.
    /// </summary>
    public enum CAMP_DEFINE
    {
        ALONE = 0,//无阵营
        UNION = 1,//博士
        REBEL = 2,//猫王
        ZOMBIE = 3,//王虫
        CAT = 4,//猫
        SPY = 6,//我为间谍
        SURVIVAL_PEOPLE = 11,//生存人
        SURVIVAL_ZOMBIE = 12,//生存尸
    }

	/// <summary>
	/// Set by the constructor. Every static handler below reaches instance state through it, so a
	/// WorldManager must exist before any fight message arrives.
	/// </summary>
	public static WorldManager singleton;
	//接收udp包的消息时间戳
	private float m_lastRecvUDPTime;
	/// <summary>
	/// The receive time is set by Toc_fight_move from Time.timeSinceLevelLoad and reset to 0 in
	/// OnGameInfo, so zero means no move packet has arrived since game info. The reconnect time
	/// limits CheckWebUDP to at most one reconnect every 2 seconds.
	/// </summary>
	private float m_lastReconnectUDPTime;
	/// <summary>
	/// Lets ExitS be handed to the fight video mask panel, so the exit can be run later from that
	/// panel.
	/// </summary>
	public delegate void FightExitCallBack();

	/// <summary>
	/// Static, unlike most battle state. Toc_fight_enter sets it to true and ExitS sets it back to
	/// false.
	/// </summary>
	private static bool m_fightEntered = false;
	/// <summary>
	/// 我的ID，这个ID只有在战斗阶段有用
	/// </summary>
	private int m_fightId;

	/// <summary>
	/// Both come from toc_fight_enter and go out with every UDP packet through SendUdp, so sends
	/// made before the first enter use zeros.
	/// </summary>
	private uint m_room_handle;
	private uint m_rand_id;

	/// <summary>
	/// Looked up by rule name in OnEnterGame and null when the rule has no config row. This is why
	/// many accessors below check for null before reading it.
	/// </summary>
	private ConfigGameRuleLine m_gameRuleLine;
    private ConfigMapRuleLine m_mapRuleLine;

	private float m_startTime;

	/// <summary>
	/// Keyed by fight id. The main player is stored under its own role id by InitMainPlayer, other
	/// roles by CreatePlayer. ReleaseAllPlayerRes empties it.
	/// </summary>
	private Dictionary<int, BasePlayer> m_allPlayer = new Dictionary<int, BasePlayer>();
	//存储玩家的go通过hash id对应的BasePlayer
	private Dictionary<int, BasePlayer> m_dicGOHashIDPlayer = new Dictionary<int, BasePlayer>();
	/// <summary>
	/// Filled by OnGameInfo and set to null by ReleaseAllPlayerRes. InitMainPlayer, InitOtherPlayer
	/// and the praise methods scan it.
	/// </summary>
	private p_fight_role[] m_roleList;
    public int[] m_rolepraise;//生存模式点赞数
    public p_bag[] m_bagdata;
    public p_item[] m_roledata;

	/// <summary>
	/// Both are taken unchanged from toc_fight_enter. gameRule is the raw rule name, whereas
	/// gameType prefers the GameType column of the config row.
	/// </summary>
	private string m_gameRule = "";
	private string m_fightType = "";

    public string ModeWeaponTYPE {
        get {
            return m_gameRuleLine.WeaponType;
        }
    }
	/// <summary>
	/// The value is stored as an EptFloat in OnEnterGame and unwrapped through val here.
	/// </summary>
	public float jumpMaxHeightConfig{
		get{
			return m_jumpMaxHeightConfig.val;
		}
	}

	/// <summary>
	/// These field initializers run once when the WorldManager is constructed, so a later change to
	/// the config won't reach them. Toc_fight_actor_die adds them to the killer's camp score in
	/// gundam battles.
	/// </summary>
	public int gundamkill = ConfigMisc.GetInt("gundam_score_kill_gundam");
	public int humankill = ConfigMisc.GetInt("gundam_score_kill_human");

	private CameraSwitcher m_kCameraSwitcher = null;

	/// <summary>
	/// 是否看战斗，主角是否没有登陆
	/// </summary>
	private bool m_bIsViewBattleModel = false;
    /// <summary>
    /// Set in OnEnterGame from the current channel's config row; it is false when the channel has
    /// no row.
    /// </summary>
    private bool m_isPve = false;
    private bool m_isZombieMode = false;
	// 跳跃高度，不会变化
	private EptFloat m_jumpMaxHeightConfig;
	/// <summary>
	/// Copied from toc_fight_enter each time a battle is entered. Being static, the flags keep the
	/// last battle's values until the next enter.
	/// </summary>
	private static bool s_hasZombieCloth = false;
	public static bool hasZombieCloth
	{
		get{ return s_hasZombieCloth;}
	}

	private static bool s_hasZombieBlade = false;
	public static bool hasZombieBlade
	{
		get{ return s_hasZombieBlade;}
	}

	//进入游戏时间
	private int m_gameStartTime = 0;
	/// <summary>
	/// Holds an absolute time on the TimeUtil.GetNowTimeStamp scale. Toc_fight_game_start_time
	/// stores the server value directly, while Toc_fight_wait_time adds the current time to a
	/// remaining count.
	/// </summary>
	public int gameStartTime{
		get{return m_gameStartTime;}
		set{m_gameStartTime = value;}
	}

	/// <summary>
	/// gm测试AI
	/// </summary>
	private bool _isGMTesting = false;
	public string gameRule
	{
		get { return m_gameRule; }
	}
    public string gameType
    {
        get
        {
            // Without a config row the raw rule name stands in as the type. For example, a rule
            // "zombie" that is missing from the config still makes isZombieModeOpen true.
            if (m_gameRuleLine == null) return m_gameRule;
            return m_gameRuleLine.GameType;
        }
    }
    public ConfigGameRuleLine gameRuleLine
    {
        get
        {
            return m_gameRuleLine;
        }
    }
    public ConfigMapRuleLine mapRuleLine
    {
        get
        {
            return m_mapRuleLine;
        }
    }
    /// <summary>
    /// Returns true when any tag of the rule row equals any argument. The break leaves only the
    /// inner loop, but result can't go back to false. For example, tags {"a","king_camp"} checked
    /// against ("king_solo","king_camp") gives true. With no rule row or no arguments the result is
    /// false.
    /// </summary>
    public bool CheckGameTags(params string[] checkTags)
    {
        bool result = false;
        if (m_gameRuleLine == null) return result;
        
        var tags = m_gameRuleLine.Tags;
        for (int i = 0; i < tags.Length; i++){
            for (int j = 0; j < checkTags.Length; j++)
            {
                if (tags[i] == checkTags[j]){
                    result = true;
                    break;
                }
            }
        }
        return result;
    }
    public string fightType
    {
        get
        {
            return m_fightType;
        }
    }

    /// <summary>
    /// myid and fightId return the same field; both are set from data.myid in OnEnterGame.
    /// </summary>
    public int myid{
        get{ return m_fightId;}
    }

    public int fightId{
        get{ return m_fightId;}
    }

    public bool fightEntered{
        get{return m_fightEntered;}
    }

    public System.Collections.Generic.Dictionary<int, BasePlayer> allPlayer{
        get{return m_allPlayer;}
    }

    public CameraSwitcher CameraSwitcher{
        get{return m_kCameraSwitcher;}
    }

    public float StartTime{
        get{return m_startTime;}
    }

    public float RoundBeginWaitTime{
        // Gives 0 seconds when no rule row is loaded.
        get{ if( m_gameRuleLine == null ) return 0f; return m_gameRuleLine.Time_begin;}
    }

    /// <summary>
    /// True when InitMainPlayer found no role with the local fight id, so the client only watches
    /// the battle.
    /// </summary>
    public bool isViewBattleModel{ get{ return m_bIsViewBattleModel;}}

    /// <summary>
    /// 本轮次是否开启了复活、居民营救等功能
    /// </summary>
    public bool isRescueModeOpen
    {
        get
        {
            if (m_gameRuleLine == null)
                return false;
            // A positive MaxRescueTimes turns rescue on. RunBattleModeScript then attaches
            // RescueBehavior.
            return m_gameRuleLine.MaxRescueTimes > 0;
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    public string[] backgroundMusics
    {
        get
        {
            if (m_gameRuleLine == null)
                return null;
            return m_gameRuleLine.Music;
        }
    }

    /// <summary>
    /// 投弹模式
    /// </summary>
    public bool isGrenadeModeOpen
    {
        get { return gameType == "grenade"; }
    }

    /// <summary>
    /// 爆破或雷霆轰炸 是否有无限投弹道具
    /// </summary>
    public bool isGrenadeInfinite
    {
        // Also true in the two king modes, although only "grenade" makes isGrenadeModeOpen true.
        get { return gameType == "grenade" || gameType == "king_solo" || gameType == "king_camp"; }
    }

    /// <summary>
    /// 爆破模式
    /// </summary>
    public bool isExplodeModeOpen
    {
        get
        {
            // "ghost" counts as an explode mode too, so a ghost battle gets both BurstBehavior and
            // GhostModeBehavior in RunBattleModeScript.
            return gameType == "explode" || gameType == "explode_revive"
                || gameType == "ghost";
        }
    }

    /// <summary>
    /// 我为间谍模式
    /// </summary>
    public bool isSpyModeOpen
    {
        get { return gameType == "spy"; }
    }

    /// <summary>
    /// 幽灵模式
    /// </summary>
    public bool isGhostModeOpen
    {
        get { return gameType == "ghost"; }
    }

    /// <summary>
    /// 随机装备模式
    /// </summary>
    public bool isRandeQuipOpen
    {
        get { return gameType == "randequip"; }
    }

    /// <summary>
    /// 丧尸模式
    /// </summary>
    public bool isZombieTypeModeOpen{
        // The union of the three zombie types. GetPreloadRes uses this union, while
        // RunBattleModeScript checks each type separately to pick its behaviour.
        get{ return isZombieModeOpen 
                || isZombieHeroModeOpen 
                || isZombieUltimateModeOpen;}
    }
    public bool isZombieModeOpen
    {
        get { return gameType == "zombie";}
    }
    public bool isZombieHeroModeOpen
    {
        get { return gameType == "zombie_hero"; }
    }
    public bool isZombieUltimateModeOpen
    {
        get { return gameType == "zombie_ultimate"; }
    }

    /// <summary>
    /// 生存模式
    /// </summary>
    public bool isSurvivalTypeModeOpen
    {
        // The union of four predicates. Challenge battles therefore also preload the survival UI
        // and effects in GetPreloadRes, but they get SurvivalChallengeBehavior rather than a
        // survival behaviour.
        get { return isSurvivalModeOpen || isDefendModeOpen || isWorldBossModeOpen || isChallengeModeOpen; }
    }
    /// <summary>
    /// 生存诱饵模式
    /// </summary>
    public bool isSurvivalModeOpen
    {
        get { return gameType == "eradicate" || gameType == "eradicate2" || gameType == "survival"; }
    }
    public bool isDefendModeOpen
    {
        get { return gameType == "defend" || gameType == "defend0" || gameType == "defend2" || gameType == "sur_snipe"; }
    }
    public bool isWorldBossModeOpen
    {
        get { return gameType == "world_boss" || gameType == "boss4newer"; }
    }
    public bool isChallengeModeOpen
    {
        get { return gameType == "challenge"; }
    }
	/// <summary>
	/// 诱饵捉敌
	/// </summary>
	public bool isHideModeOpen
    {
        get { return gameType == "hide"; }
    }

    /// <summary>
    /// PVP道具模式
    /// </summary>
    public bool isPropPvpModeOpen
    {
        get { return gameType == "prop_pvp"; }
    }

    /// <summary>
    /// 轮次战
    /// </summary>
    public bool isFightInTurnModeOpen
    {
        get { return gameType == "arena"; }
    }

    /// <summary>
    /// 掉枪模式
    /// </summary>
    public bool isDropGunModeOpen
    {
        get
        {
            // Unlike most modes this one depends on a config flag rather than on gameType, so it
            // can combine with any game type.
            return m_gameRuleLine != null && m_gameRuleLine.IsDropGunOpen == 1;
        }
    }

    /// <summary>
    /// 大头照模式
    /// </summary>
    public bool isBigHeadModeOpen
    {
        get
        {
            return gameType == "big_head";
        }
    }

    /// <summary>
    /// 队长模式
    /// </summary>
    public bool isTeamHeroModeOpen
    {
        get
        {
            return gameType == "team_hero";
        }
    }

    /// <summary>
    /// dota模式
    /// </summary>
    public bool isDotaModeOpen
    {
        get
        {
            return gameType == "dota";
        }
    }

    /// <summary>
    /// 是否显示血量
    /// </summary>
    public bool isShowDamge
    {
        get
        {
            // Any non-zero DamgeShowType counts. RunBattleModeScript copies that same value into
            // DamageTipsManager.
            return m_gameRuleLine != null && m_gameRuleLine.DamgeShowType != 0;
        }
    }


    /// <summary>
    /// 暗器ow模式
    /// </summary>
    public bool isDaggerOW
    {
        get
        {
            return gameType == "dagger_ow";
        }
    }

    /// <summary>
    /// 超人模式
    /// </summary>
    public bool isSuperHero
    {
        get
        {
            return gameType == "superhero";
        }
    }

    /// <summary>
    /// 抢宝模式
    /// </summary>
    public bool isTreasure
    {
        get
        {
            return gameType == "treasure";
        }
    }

    /// <summary>
    /// 高达模式
    /// </summary>
    public bool isGundam
    {
        get
        {
            return gameType == "gundam";
        }
    }

	/// <summary>
	/// 弓箭模式
	/// </summary>
	public bool isBow
	{
		get
		{
			return gameType == "bow";
		}
	}


	/// <summary>
	/// 主观察者是都已经加载完毕
	/// </summary>
	public bool isMyViewerLoaded
	{
		get{
			BasePlayer player = null;
			// Picks the viewer: a spectator sees the watched player, a dead main player also sees
			// the watched player, and otherwise the main player counts. The result is true only
			// when that player exists and has a GameObject.
			if (isViewBattleModel){
				player = GetPlayerById(ChangeTeamView.watchedPlayerID);
			}else if (MainPlayer.singleton != null && MainPlayer.singleton.isDead){
				player = GetPlayerById(ChangeTeamView.watchedPlayerID);
			}else{
				player = MainPlayer.singleton;
			}

			return (player != null && player.gameObject != null);
		}
	}
	
	public BasePlayer curPlayer
    {
		get {
			BasePlayer player = null;
			// The main player is used only when the client isn't spectating and the main player
			// has the scene camera attached. In every other case this returns the watched player,
			// which can be null if that id isn't registered.
			if (!isViewBattleModel && MainPlayer.singleton != null && MainPlayer.singleton.attachedSceneCamera){
				player = MainPlayer.singleton;
			}else {
                player = GetPlayerById(ChangeTeamView.watchedPlayerID);
			}

			return player;
		}
	}

    public bool isPve
    {
        get
        {
            return m_isPve;
        }
    }

    public bool isZombieMode
    {
        get
        {
            return m_isZombieMode;
        }
    }

	#region Register
	public WorldManager(){
		// A second construction only logs an error and then replaces the singleton, so the static
		// handlers act on the newest instance from then on.
		if ( singleton != null ){
			Logger.Error("WorldManager is a singleton");
		}
		singleton = this;

		Init();
	}
    
	private void Init()
    {
        // Starts with ten empty slots; no method below fills them.
        m_bagdata = new p_bag[10];
        //数据集合
    }
	
	/// <summary>
	/// Each player is released while the dictionary still holds it, and only then are the pools and
	/// caches released and the maps cleared. Clearing first would leave the players unreleased. The
	/// main and watch singletons and the role and praise arrays are set to null, and the camera
	/// switcher is released last.
	/// </summary>
	public void ReleaseAllPlayerRes(){
        foreach (var item in m_allPlayer)
        {
            item.Value.Release();
        }
        if (FPWatchPlayer.singleton != null)
        {
            FPWatchPlayer.singleton.Release();
        }
        PlayerManager.ReleaseGO();
        PlayerManager.ReleaseObj();
        LodManager.ReleaseCacheGO();
		WidgetManager.ReleaseAllRes();
        
        m_allPlayer.Clear();
		m_dicGOHashIDPlayer.Clear ();
		MainPlayer.singleton = null;
		FPWatchPlayer.singleton = null;
		m_roleList = null;
        m_rolepraise = null;

		if ( m_kCameraSwitcher != null ){
			m_kCameraSwitcher.Release();
		}
		m_kCameraSwitcher = null;
	}


    
	private static OtherPlayer GetOtherPlayer(toc_fight_base proto)
    {
        // Returns null for the local fight id, for an unknown id, and for any registered player
        // that isn't an OtherPlayer, because of the as cast.
        if (proto.from == singleton.m_fightId)
        {
            return null;
        }
        BasePlayer player = singleton.GetPlayerById(proto.from);
        return player as OtherPlayer;
    }
    
    private static void Toc_fight_msg(toc_fight_msg proto)
    {
        // Goes out through the ui_tip_info event in cyan at the default font size.
        ShowTextMsgInPanel(string.Format("Сообщение: {0}", proto.message), UnityEngine.Color.cyan);
    }

    private static void Toc_fight_halo_list(toc_fight_halo_list proto)
    {
        // The list is replaced before any effect is requested, so that load callbacks checking
        // IsHaloInList see the new set. Halos with actor_id 0 are placed at a position, the others
        // on a player.
        List<p_halo_info> preInfoList = singleton.m_haloList;
        List<p_halo_info> newInfoList = DataHelper.ToList(proto.halo_infos);
        singleton.m_haloList = newInfoList;

        //比较上一次，把新的效果给加上
        foreach (var item in newInfoList)
        {
            if (!singleton.m_haloEffectDic.ContainsKey(item.halo_id))
            {
                if (item.actor_id == 0)
                {
                    singleton.CreateHaloEffectOnPos(item.halo_id, item.pos, item.end_time, item.camp);
                }
                else
                {
                    singleton.CreateHaloEffectOnPlayer(item.halo_id, item.actor_id, item.end_time, item.camp);
                }
            }
        }

        //从上一次的里面删掉这一次的，剩下的就是要去掉的
        foreach (var item in preInfoList)
        {
            // isNotFound becomes true when the old id is still in the new list, and only halos
            // left false have their effect reclaimed. For example, previous {1,2} and new {2,3}
            // create an effect for 3 and reclaim the effect of 1.
            bool isNotFound = false;
            for (int i = 0; i < newInfoList.Count; i++)
            {
                int preHaloId = newInfoList[i].halo_id;
                if (preHaloId == item.halo_id)
                {
                    isNotFound = true;
                    break;
                }
            }

            if (!isNotFound)
            {
                if (singleton.m_haloEffectDic.ContainsKey(item.halo_id))
                {
                    Effect effect = singleton.m_haloEffectDic[item.halo_id];
                    EffectManager.singleton.Reclaim(effect);
                    singleton.m_haloEffectDic.Remove(item.halo_id);
                }
            }
        }
    }


    /// <summary>
    /// Reclaims the effects of the current halos but leaves m_haloList as it is, so a load callback
    /// that arrives later for a listed halo can still attach its effect.
    /// </summary>
    public void ClearAllHaloEffect()
    {
        if (null != m_haloList)
        {
            foreach (var item in m_haloList)
            {
                if (singleton.m_haloEffectDic.ContainsKey(item.halo_id))
                {
                    Effect effect = singleton.m_haloEffectDic[item.halo_id];
                    EffectManager.singleton.Reclaim(effect);
                    singleton.m_haloEffectDic.Remove(item.halo_id);
                }
            }
        }
            
    }

    /// <summary>
    /// m_haloList is the latest set of halos from the server. m_haloEffectDic maps a halo id to its
    /// live effect and holds at most one effect per id, because the load callbacks refuse
    /// duplicates.
    /// </summary>
    public List<p_halo_info> m_haloList = new List<p_halo_info>();
    public Dictionary<int, Effect> m_haloEffectDic = new Dictionary<int, Effect>();    
    private void CreateHaloEffectOnPos(int haloId, Vector3 pos, int end_time, int camp)
    {
        var config = ConfigManager.GetConfig<ConfigHalo>();
        var haloConfigLine = config.GetLine(haloId);
        if (haloConfigLine != null)
        {
            string effectStr = haloConfigLine.Effect;
            // A ';' in the effect entry gives two variants: the first is used when there is no
            // main player or the halo's camp matches the main player's camp, the second otherwise.
            // For example, "a;b" shows "a" to the same camp. RemoveEmptyEntries drops empty
            // pieces.
            if (haloConfigLine.Effect.Contains(";"))
            {
                string[] effects = haloConfigLine.Effect.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (MainPlayer.singleton == null)
                {
                    effectStr = effects[0];
                }
                else if (camp == MainPlayer.singleton.Camp)
                {
                    effectStr = effects[0];
                }
                else
                {
                    effectStr = effects[1];
                }
            }

            if (!string.IsNullOrEmpty(effectStr))
            {
                EffectManager.singleton.GetEffect<Effect>(effectStr, delegate (Effect effect)
                {
                    // The effect loads asynchronously. The callback returns it to the pool when an
                    // effect for this halo was registered in the meantime or when the halo has
                    // left the list, so effects aren't doubled and finished halos don't come back.
                    if (m_haloEffectDic.ContainsKey(haloId) || !IsHaloInList(haloId))
                    {
                        EffectManager.singleton.Reclaim(effect);
                        return;
                    }
                    effect.Attach(pos);
                    m_haloEffectDic[haloId] = effect;
                    effect.Play();
                });
            }
        }
    }

    /// <summary>
    /// Needs both the config row and the target player at request time. The effect is attached to
    /// the player's transform so that it follows them.
    /// </summary>
    private void CreateHaloEffectOnPlayer(int haloId, int actor_id, int end_time,int camp)
    {
        var config = ConfigManager.GetConfig<ConfigHalo>();
        var haloConfigLine = config.GetLine(haloId);
        var player = GetPlayerById(actor_id);
        if (haloConfigLine != null && player != null)
        {
            string effectStr = haloConfigLine.Effect;
            if (haloConfigLine.Effect.Contains(";"))
            {
                string[] effects = haloConfigLine.Effect.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (MainPlayer.singleton == null)
                {
                    effectStr = effects[0];
                }
                else if (camp == MainPlayer.singleton.Camp)
                {
                    effectStr = effects[0];
                }
                else
                {
                    effectStr = effects[1];
                }
            }
            if (!string.IsNullOrEmpty(effectStr))
            {
                EffectManager.singleton.GetEffect<Effect>(effectStr, delegate (Effect effect)
                {
                    if (m_haloEffectDic.ContainsKey(haloId) || !IsHaloInList(haloId))
                    {
                        EffectManager.singleton.Reclaim(effect);
                        return;
                    }
                    effect.Attach(player.transform);
                    m_haloEffectDic[haloId] = effect;
                    effect.Play();
                });
            }
        }
    }

    private bool IsHaloInList(int haloId)
    {
        foreach (var item in m_haloList)
        {
            if (item.halo_id == haloId)
                return true;
        }
        return false;
    }

    //通过ID给Role加点赞
    public void AddPraise(long id,int num)
    {
        // Assigns num to every role with a matching pid, replacing the earlier count rather than
        // adding to it.
        for (int i = 0; i < m_roleList.Length; i++)
        {
            if (m_roleList[i].pid == id)
            {
                m_roleList[i].praised = num;
            }
        }        
    }

    public int GetPraise(int id)
    {
        long pid = 0;
        // Maps the fight id to a pid through the registered player. If the player is missing, pid
        // stays 0 and the scan looks for a role with pid 0. The result is 0 when no role matches.
        if (singleton.GetPlayerById(id) != null)
        {
            pid = singleton.GetPlayerById(id).serverData.pid;
        }
        for (int i = 0; i < m_roleList.Length; i++)
        {
            if (m_roleList[i].pid == pid)
            {
                return m_roleList[i].praised;
            }
        }
        return 0;
	}

	private static void Toc_fight_praise(toc_fight_praise data)
    {
        singleton.AddPraise(data.pid, data.praised);
	}


    private static void Toc_fight_enter(toc_fight_enter data)//客户端接收到服务器的战斗数据第一概况
    {
        PlayerSystem.last_intbattle_time = TimeUtil.GetNowTimeStamp();
        // Tries to connect UDP up to three times. An exception on the first two tries moves on to
        // the next one, a success breaks out, and a failure on the third shows a platform-specific
        // tip and returns to login, so nothing below runs.
        for (int i = 0; i < 3; i++)
        {
            try {
                NetLayer.ConnectUDP(data.server_addr, data.server_port);//udp这是连接到服务器。网络或试探网络是否畅通
            }catch( Exception ){
                if (i >= 2)
                {
                    string tip = "";
                    switch (Driver.m_platform)
                    {
                        case EnumPlatform.web:
                            tip = "Обновите игру (F5)";
                            break;
                        case EnumPlatform.pc:
                            tip = "Перезапустите в игру";
                            break;
                        default:
                            tip = "Повторите вход";
                            break;
                    }
                    UIManager.ShowTipPanel("Повторное соединение с сервером недоступно," + tip, SceneManager.ReturnToLogin);
                    return;
                }
                continue;
            }
            break;
        }
        int map = data.map;
        var info = ConfigManager.GetConfig<ConfigMapList>().GetLine(map);
        if (info != null && info.PackageOutside)
        {
            string battleScene = "Scenes/" + PathHelper.GetBattleScenePath(map);
            string scenePrefabPath = PathHelper.GetScenePrefabPath(map);
            string lightMapPath = PathHelper.GetLightMapPath(map);
            // Stays empty when the map has no light probe; the empty path is still passed in the
            // array to the CRC check.
            string lightProbePath = "";
            if (!string.IsNullOrEmpty(info.LightProbe))
            {
                lightProbePath = PathHelper.GetLightProbePath(map, info.LightProbe);
            }
            string[] abpaths = new string[] { battleScene, scenePrefabPath, lightMapPath, lightProbePath };

            // A CRC mismatch only sends a log to the server; entering the battle goes on either
            // way.
            bool outSideCrcCorrect = ResourceManager.CheckOutsideAssetsCrc(abpaths);
            if (!outSideCrcCorrect)
            {
                Driver.SendLogServer(1205, "进入战斗时包外地图资源缺失:{0}", map);
            }
        }
        m_fightEntered = true;
        // Auto aim needs both the server flag and a battle parameter of exactly 1.
        AutoAim.Enable = data.auto_aim && GlobalBattleParams.singleton.GetBattleParam("AutoAim") == 1;
        s_hasZombieCloth = data.has_zombie_cloth;
        s_hasZombieBlade = data.has_zombie_blade;

        // OnEnterGame runs before the protocol counter is cleaned, and the zombie flags above are
        // already set when it runs.
        singleton.OnEnterGame(data);
        NetLayer.CleanProtoCount();
	}
    private static void Toc_fight_game_info(toc_fight_game_info proto){
        singleton.OnGameInfo(proto);
    }

	private static void Toc_player_leave_scene(CDict proto){
        // During fight video playback, the exit waits behind the video mask panel, which gets
        // ExitS as its callback, unless the video was closed from the settings panel. In that case
        // the flag is reset and the exit runs at once.
        if (FightVideoManager.isPlayFight)
        {
            FightExitCallBack callback = ExitS;
            if (!FightVideoManager.isCloseBySettingPanel)
            {
                UIManager.PopPanel<PanelFightVideoMask>(new object[] { callback });
                return;
            }
            else
            {
                FightVideoManager.isCloseBySettingPanel = false;
            }
        }
        
        ExitS();
	}

    
    private static void ExitS() {
        // The order matters: the flag is cleared, the battle scene and its UI close first so
        // nothing stays visible, then the mode script object is destroyed and the battle model
        // cleared.
        m_fightEntered = false;
        //先将UI给关掉，不然显示残留
        SceneManager.singleton.ExitBattleScene();
        singleton.RunBattleModeScript(false);
        PlayerBattleModel.Instance.clear();

    }
    
    private static void Toc_fight_join(toc_fight_join proto){
		// The join notice is shown only for roles with a positive pid; every joiner is still added
		// to the battle model.
		OtherPlayer player = singleton.CreatePlayer(proto.role);
        if (proto.role.pid > 0)
        {
            ShowTextMsgInPanel(string.Format("{0} Вход в игру", player.ColorName), UnityEngine.Color.cyan);
        }
		PlayerBattleModel.Instance.AddPlayer(proto.role);
	}

	private static void Toc_fight_leave(toc_fight_leave proto){
        // The player is removed from the world before the battle model, using the same fight id.
        singleton.RemovePlayer(proto.val);
        PlayerBattleModel.Instance.RemovePlayer(proto.val);
	}

	private static void Toc_fight_move(toc_fight_move proto){
		
		// Records the arrival time used by the web UDP checks. The move itself is wrapped in a
		// PlayerActParam and passed to the player's Act.
		singleton.m_lastRecvUDPTime = Time.timeSinceLevelLoad;

		BasePlayer player = singleton.GetPlayerById(proto.from);
		if ( player != null ){
			PlayerActParam param = new PlayerActParam();
			param.InitWithProto(proto);
			player.Act(param);
        }
	}

	private static void Toc_fight_fixpos(toc_fight_fixpos proto)
	{
        // Only a living main player is moved. The position is set at once and a network-error mask
        // is shown for 1.5 seconds.
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
        {
            MainPlayer.singleton.SetPosNow(new float[] { proto.pos.x, proto.pos.y, proto.pos.z });
            UIManager.ShowMask("Ошибка сети! Переподключение...", 1.5f);
            Logger.Error("FixPos " + proto.pos);
        }
    }

    private static void Toc_fight_fire(toc_fight_fire proto)
    {
        // The local player's own fire is applied at once through DoProto_fire and marks the bag as
        // selected. Fire from other players goes through Act instead.
        if (proto.from == singleton.m_fightId)
        {
            PlayerBattleModel.Instance.bag_selected = true;
            DoProto_fire(proto);
        }
        else
        {
            BasePlayer player = singleton.GetPlayerById(proto.from);
            if (player != null)
            {
                PlayerActParam param = new PlayerActParam();
                param.InitWithProto(proto);
                player.Act(param);
            }
        }
    }

    /// <summary>
    /// Holds 100 slots indexed by actorId, the range DoProto_fire accepts for shotgun hits. Used
    /// slots are set back to null after each shot.
    /// </summary>
    private static p_hit_info_toc[] m_playerLastHitInfos = new p_hit_info_toc[100];
    internal static void DoProto_fire(toc_fight_fire proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.from);
        if (player == null)
        {
            return; 
        }

        // Only other living players with a non-zero id replay the firing through Fire2, so the
        // local player's own shot is not replayed.
        if (proto.from != 0 && proto.from != singleton.m_fightId && player.alive)
        {
            player.Fire2(proto);
        }

        if (player != null && player.curWeapon != null && player.curWeapon is WeaponShotGun)
        {
            // For a shotgun, hits are first grouped by actor and the last entry per actor wins.
            // Behit then runs once per actor, in id order from the lowest to the highest id hit.
            // For example, entries for actors 5, 3, 5 give one Behit for 3 and one for the second
            // entry of 5. If every entry is skipped, minId 100 and maxId 0 leave the loop empty.
            int minId = 100;
            int maxId = 0;
            foreach (var item in proto.hitList)
            {
                if (item.life < 0 || item.actorId >= 100)
                {
                    Logger.Error("Toc_fight_fire hitInfo.actorId:" + item.actorId + " is larger than " + 100 + " err!");
                    continue;
                }
                m_playerLastHitInfos[item.actorId] = item;
                if (item.actorId < minId)
                    minId = item.actorId;
                if (item.actorId > maxId)
                    maxId = item.actorId;
            }
            for (int i = minId; i <= maxId; i++)
            {
                if (m_playerLastHitInfos[i] != null)
                {
                    var item = m_playerLastHitInfos[i];
                    var target = singleton.GetPlayerById(item.actorId);
                    if (target != null)
                    {
                        target.Behit(item, player, proto.hitPos);
                    }
                    m_playerLastHitInfos[i] = null;
                }
            }
        }
        else
            foreach (var item in proto.hitList)
            {
                if (item.life < 0)
                {
                    continue;
                }
                BasePlayer target = singleton.GetPlayerById(item.actorId);

                if (target != null)
                {
                    target.Behit(item, player, proto.hitPos);
                }
            }
    }

    private static void Toc_fight_hit(toc_fight_hit proto)
    {
        // The attacker may be null; Behit receives it as it is. The hit origin is fromPos when the
        // main player is hit and the target's centre for anyone else. An atkIdx below zero picks
        // the overload without an index.
        BasePlayer player = singleton.GetPlayerById(proto.from);

        foreach (var item in proto.hitList)
        {
            if (item.life < 0)continue;
            BasePlayer target = singleton.GetPlayerById(item.actorId);
            if (target != null)
            {
                if (proto.atkIdx >= 0)
                {
                    target.Behit(item, player, target is MainPlayer ? proto.fromPos : target.centerPos, proto.skillId, proto.atkIdx);
                }
                else
                {
                    target.Behit(item, player, target is MainPlayer ? proto.fromPos : target.centerPos, proto.skillId);
                }
            }

        }
    }

    private static void Toc_fight_atk(toc_fight_atk proto)
    {
        int id = proto.from;
        BasePlayer player = singleton.GetPlayerById(id);
        // Only attacks from registered, unreleased, non-main players with a non-zero id are
        // replayed.
        if (((id != 0) && (player != null) && !player.released) && !(player is MainPlayer))
        {
            player.Atk(proto);
        }
    }

    private static void Toc_fight_poweroff(toc_fight_poweroff proto)
    {
        // Id 0 is ignored. The end time is stored on any player found, and for other players the
        // message is copied into a toc_fight_atk so the ordinary attack path plays it.
        int id = proto.from;
        if (id == 0)
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player is MainPlayer)
        {
            PlayerBattleModel.Instance.bag_selected = true;
        }
        if (player != null)
        {
            player.powerOnEndTime = proto.timeStamp;
        }
        if (!((id == 0) || (player == null) || player.released) && !(player is MainPlayer))
        {
            toc_fight_atk msg = new toc_fight_atk();
            msg.atkType = proto.atkType;
            msg.fireDir = proto.fireDir;
            msg.firePose = proto.firePose;
            msg.from = proto.from;
            msg.index = proto.index;
            player.Atk(msg);
        }
    }

    private static void Toc_fight_atk_wrong(toc_fight_atk_wrong proto)
    {
        int id = proto.from;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.AtkWrong(proto);
        }
    }

    private static void Toc_fight_reload(toc_fight_reload proto)
    {
        int id = proto.from;
        // Ignores id 0 and the local fight id, then passes the message to the player's Act.
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            PlayerActParam param = new PlayerActParam();
            param.InitWithProto(proto);
            player.Act(param);
        }
    }

    internal static void DoProto_reload(toc_fight_reload proto)
    {
        int id = proto.from;
        // Applies the same id filter as Toc_fight_reload, then calls ReloadAmmo2 on the player.
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.ReloadAmmo2(proto);
        }
    }

    private static void Toc_fight_jump(toc_fight_jump proto)
    {
        int id = proto.from;
        // Jump, crouch, fly, stand, rush-done and power-on all ignore id 0 and the local fight id,
        // so these handlers only drive remote players.
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.Jump(proto);
        }
    }

    private static void Toc_fight_crouch(toc_fight_crouch proto)
    {
        int id = proto.from;
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.Crouch();
        }
    }

    private static void Toc_fight_fly(toc_fight_fly proto)
    {
        int id = proto.from;
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.Fly();
        }
    }

    private static void Toc_fight_stand(toc_fight_stand proto)
    {
        int id = proto.from;
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.Stand(false, true);
        }
    }

    private static void Toc_fight_rush_done(toc_fight_rush_done proto)
    {
        int id = proto.from;
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            player.RushDone();
        }
    }

    private static void Toc_fight_poweron(toc_fight_poweron proto)
    {
        int id = proto.from;
        if ((id == 0) || (id == singleton.m_fightId))
        {
            return;
        }
        BasePlayer player = singleton.GetPlayerById(id);
        if (player != null)
        {
            // The start time is stored before PowerOn is called.
            player.powerOnStartTime = proto.timeStamp;
            player.PowerOn();
        }
    }

    private static void Toc_fight_actorstate(toc_fight_actorstate proto)
    {
        // God time is set before the state data is applied, and released players are skipped. The
        // battle info is updated even when some listed players aren't registered.
        foreach (var item in proto.list)
        {
            BasePlayer player = singleton.GetPlayerById(item.id);
            if (player != null && !player.released)
            {
                player.GodTime = item.god_end;
                player.OnData_ActorState(item);
            }
        }
        if (PlayerBattleModel.Instance.battle_info != null)
            PlayerBattleModel.Instance.battle_info.UpdatePlayerState(proto);
    }

    private static void Toc_fight_actorprop(toc_fight_actorprop proto)
    {
        int id = proto.id;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_actorprop, Can't get player, id " + id);
            return;
        }
        player.OnData_ActorProp(proto);
    }

    private static void Toc_fight_equip_info(toc_fight_equip_info proto)
    {
		// The first entry of role type sets the fight role. The whole message then goes to the
		// main player, if there is one.
		for (int i = 0; i < proto.list.Length; i++) {
			if (proto.list[i].type == GameConst.ITEM_TYPE_ROLE) {
				PlayerBattleModel.Instance.fight_role = proto.list[i].itemid;
				break;
            }
        }

        if (MainPlayer.singleton != null)
        {
            MainPlayer.singleton.OnData_Equip_Info(proto);
        }
    }


	/// <summary>
	/// 主机弹道同步
	/// </summary>
	/// <param name="proto">Proto.</param>
	private static void Toc_fight_fixbullet(toc_fight_fixbullet proto)
	{
		MainPlayer.singleton.OnData_FixBullet(proto);
	}


    private static void Toc_fight_actor_die(toc_fight_actor_die proto)
    {
        // A repeated death with the same timestamp is ignored, so a resent message doesn't kill a
        // player twice.
        BasePlayer death = singleton.GetPlayerById(proto.actor_id);
        if (death == null || death.dieTimeStamp == proto.timeStamp)
        {
            return;
        }
        death.dieTimeStamp = proto.timeStamp;
        PlayerBattleModel.Instance.battle_info.PlayerKilled(proto);

        BasePlayer killer = singleton.GetPlayerById(proto.killer);
        // When the main player's killer is the first-person watch player, the killer becomes the
        // player it stands for, watching ends and the main player takes the scene camera back.
        if ((death is MainPlayer) && killer != null && (killer is FPWatchPlayer))
        {
            killer = FPWatchPlayer.singleton.relatePlayer;
            FPWatchPlayer.singleton.EndWatch();
            death.AttachSceneCamera();
        }

        var delay = 0f;
        if (killer != null && killer.isSwitchFPV)
        {
            delay = GlobalConfig.gameSetting.TweenFakeJumpSpeed;
        }

		var b = PlayerBattleModel.Instance.battle_info;
		// Gundam scoring depends on the raw rule name. The killer's camp is used as a one-based
		// index: a camp 2 killer of a type 301 actor adds gundamkill to camps[1], and other
		// victims add humankill.
		if(singleton.gameRule == "gundam" && killer != null)
		{
			if (death.serverData.actor_type == 301)
			{
				b.camps [killer.Camp - 1].score += singleton.gundamkill;
			}
			else
			{
				b.camps [killer.Camp - 1].score += singleton.humankill;
			}
		}

        // Die and the kill events always run through the timer, even with a delay of 0. Without a
        // killer transform, Die gets a null killer and a zero direction.
        TimerManager.SetTimeOut(delay, () =>
        {
            if (killer != null && killer.transform != null)
            {
                death.Die(killer, proto.weapon, proto.part, killer.transform.forward, proto.diePos, proto.killerPos);
            }
            else
            {
                death.Die(null, proto.weapon, proto.part, Vector3.zero, proto.diePos, proto.killerPos);
            }

            GameDispatcher.Dispatch("player_killed", killer, death, proto.part, proto.weapon);
            GameDispatcher.Dispatch("player_killed_ex", killer, death, proto);
        });
    }

    private static void Toc_fight_actor_life(toc_fight_actor_life proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.id);
        if (null == player)
        {
            return;
        }
        player.SetLife(proto.life);
    }

    private static void Toc_fight_actor_god_end(toc_fight_actor_god_end proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.id);
        if (null == player)
        {
            return;
        }
        player.GodTime = proto.god_end;
    }

    private static void Toc_fight_actor_buff_list(toc_fight_actor_buff_list proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.id);
        if (null == player)
        {
            return;
        }

        // The buff list is kept on the server data when its state exists, and it is applied to the
        // player in every case.
        if (player.serverData != null && player.serverData.actorState != null)
        {
            player.serverData.actorState.buff_list = proto.buff_list;
        }

        player.SetBuff(proto.buff_list);
    }

    private static void Toc_fight_actor_pos(toc_fight_actor_pos proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.id);
        if (player == null)
        {
            return;
        }

        player.SetPosNow(proto.pos);
    }

    private static void Toc_fight_actor_fight_level(toc_fight_actor_fight_level proto)
    {
        BasePlayer player = singleton.GetPlayerById(proto.id);
        if (player == null)
        {
            return;
        }
        // The level is always stored; the level-up event goes out only when the raw rule name is
        // "big_head".
        player.serverData.fight_level = proto.fight_level;
        if (singleton.gameRule == "big_head")
        {
            GameDispatcher.Dispatch("player_level_up", player, proto.is_level_up);
        }
    }

    private static void Toc_fight_scene_items(toc_fight_scene_items proto)
    {
        SceneManager.singleton.Toc_ShowSceneItems(proto);
    }

    private static void Toc_fight_total_scene_items(toc_fight_total_scene_items proto)
    {
        SceneManager.singleton.Toc_TotalSceneItems(proto);
    }

    private static void Toc_fight_weapon_motion(toc_fight_weapon_motion proto)
    {
        int id = proto.from;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_weapon_motion, Can't get player, id " + id);
            return;
        }
        // Goes through Act like fire and move. DoProto_WeaponMotion below ignores released players
        // and calls WeaponMotion directly.
        PlayerActParam param = new PlayerActParam();
        param.InitWithProto(proto);
        player.Act(param);
    }

    internal static void DoProto_WeaponMotion(toc_fight_weapon_motion proto)
    {
        int id = proto.from;

        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null || player.released)
        {
            return;
        }
        player.WeaponMotion(proto);
    }

    private static void Toc_fight_use_skill(toc_fight_use_skill proto)
    {
        int id = proto.from;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_use_skill, Can't get player, id " + id);
            return;
        }
        player.UseSkill(proto);
    }

    private static void Toc_fight_weapon_awaken_skill(toc_fight_weapon_awaken_skill proto)
    {
        int id = proto.from;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_weapon_awaken_skill, Can't get player, id " + id);
            return;
        }
        player.UseWeaponAwakenSkill(proto);
    }

    private static void Toc_fight_change_role(toc_fight_change_role proto)
    {
        int id = proto.id;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_change_role, Can't get player, id " + id);
            return;
        }
        // The notice plays only while the battle panel is open; otherwise the message has no
        // effect.
        if (UIManager.GetPanel<PanelBattle>().IsOpen())
            UIManager.GetPanel<PanelBattle>().PlayChangeRoleNotice(player, proto.role);
    }

    private static void Toc_fight_actor_type(toc_fight_actor_type proto)
    {
        int id = proto.id;
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            Logger.Error("Toc_fight_actor_type, Can't get player, id " + id);
            return;
        }
        // The actor type is set before the two update events go out, so listeners read the new
        // type.
        player.SetActorType(proto.type);

        GameDispatcher.Dispatch("player_actor_type_update", player);
        GameDispatcher.Dispatch("player_spy_button_update", player);

    }

	private static void Toc_fight_ai_skill(toc_fight_ai_skill proto)
	{
		int id = proto.from;
		BasePlayer player = singleton.GetPlayerById(id);
		if(player == null)
		{
			Logger.Error("Toc_fight_ai _skill, Can't get player, id " + id);
            return;
		}
        player.DoAISkill(proto);
	}

	private static void Toc_fight_ai_action(toc_fight_ai_action proto)
	{
		int id = proto.from;
		BasePlayer player = singleton.GetPlayerById(id);
		if(player == null)
		{
			Logger.Error("Toc_fight_ai _action, Can't get player, id " + id);
			return;
		}
        player.DoAIAction(proto);
	}

	//发送gm指令开启ai测试
	public void GMClientAISkill(int skillid)
	{
		// Always targets the player with fight id 2. Skill 1 sets move to true, skill 2 sets it to
		// false, and any other value sets dirLeftRight to true.
		int id = 2;
		BasePlayer player = singleton.GetPlayerById(id);
		if(player == null)
		{
			Logger.Error("GMClientAISkill, Can't get player, id " + id);
			return;
		}

		if(1 == skillid)
		{
			player.playerAniController.SetBool("move",true);
		}
		else if(2 == skillid)
		{
			player.playerAniController.SetBool("move",false);
		}
		else
		{
			player.playerAniController.SetBool("dirLeftRight",true);
		}

	}

	public bool GMAITest
	{
		get{
			return _isGMTesting;
		}set{
			// Setting the flag to true also starts the move animation through skill 1; setting it
			// to false only stores the flag.
			_isGMTesting = value;
			//开启AI测试
			if(_isGMTesting)
			{
				GMClientAISkill(1);
			}
		}
	}
    
	private static void Toc_fight_actor_immune(toc_fight_actor_immune proto)
	{
		int id = proto.id;
		BasePlayer player = singleton.GetPlayerById(id);
		if ((player != null) && !player.released)
        {
			// Released players are skipped; the warning logs every value received.
			player.serverData.immune = proto.immune;
			Logger.Warning("Toc_fight_actor_immune = "+proto.immune);
        }
	}

    //可调整的参数集合
    private static void Toc_player_options(toc_player_options data)
    {
        // New option values overwrite existing keys and unknown keys are added. The dictionary is
        // static, so values stay in it across battles.
        string name = "";
        for (int i = 0; i < data.options.Length; i++)
        {
             name = data.options[i].option_type;
            if (m_ParamSettingStatusDic.ContainsKey(name))
            {
                m_ParamSettingStatusDic[name] = data.options[i].option_val;
            }
            else {
                m_ParamSettingStatusDic.Add(name, data.options[i].option_val);
            }
        }
    }

    public int GetParamSettingStatus(string key)
    {
        // Scans every entry. A missing key and a stored 0 both return 0, so callers can't tell
        // them apart.
        Dictionary<string,int>.Enumerator pDict= m_ParamSettingStatusDic.GetEnumerator();//遍历字典所有内容
        while (pDict.MoveNext())
        {
            if (pDict.Current.Key == key)
            {
                return pDict.Current.Value;
            }
        }
        return 0;
    }
    private static Dictionary<string, int> m_ParamSettingStatusDic = new Dictionary<string, int>();
    //游戏开始时间更新
    private static void Toc_fight_game_start_time(toc_fight_game_start_time proto)
    {
        Logger.Log("Toc_fight_game_start_time  lefttime=" + (proto.time-TimeUtil.GetNowTimeStamp()));
		// Only a time still in the future is accepted. For example, at now 100 a time of 130 is
		// stored and the start notice plays, while a time of 90 changes nothing.
		if (proto.time > TimeUtil.GetNowTimeStamp()) {
			singleton.gameStartTime = proto.time;
            if (BattleNoticeManager.Instance != null)
            {
                BattleNoticeManager.Instance.PlayGameStartNotice();
            }
        } 
    }

    //游戏剩余时间
    private static void Toc_fight_wait_time(toc_fight_wait_time proto)
    {
        Logger.Log("Toc_fight_wait_time  lefttime=" + proto.time);
        // Turns the remaining time into an absolute time. For example, 15 at now 1000 stores 1015.
        // Zero or less is ignored.
        if (proto.time > 0)
        {
            singleton.gameStartTime = proto.time + TimeUtil.GetNowTimeStamp();
            if (BattleNoticeManager.Instance != null)
            {
                BattleNoticeManager.Instance.PlayGameStartNotice();
            }
        } 
    }

    private static void Toc_fight_role_select_list(toc_fight_role_select_list proto)
    {
        //玩家当前选择的英雄角色列表
        PanelChooseHero.heroIDArray = proto.list;
        // The hero panel opens only if it isn't already open; the list is updated in both cases.
        if (!UIManager.IsOpen<PanelChooseHero>())
        {
            UIManager.PopPanel<PanelChooseHero>(null, false);
        }
    }


    //进入游戏场景的时候
    private void OnEnterGame(toc_fight_enter data){
		// The earlier battle's scene, resources, model, death stamps and panels are released
		// before any new data is stored. Everything that follows reads the new values.
		SceneManager.singleton.ReleaseBattleSceneRes ();
		ResourceManager.Clear(EResType.Battle, true );
		PlayerBattleModel.Instance.Release();
		BasePlayer.ClearDieStamp();
		VertificateUtil.Reset();
        Singleton<UDPping>.Instance.Init();
        if (Util.NeedClearAll())
        {
            ResourceManager.Clear(EResType.All, true, true);
            Logger.Warning("卸载所有资源 OnEnterGame");
        }
        Logger.Warning("EnterGame RamInfo = " + Util.GetMemoryInfo());
        UIManager.DestroyAllPanel();
        ResourceManager.GarbageCollect();
        // The room handle and rand id have to be set before the spectate message below, since
        // SendUdp sends them with it.
        m_fightId = data.myid;
		m_room_handle = data.rhd;
		m_rand_id = data.rid;
		m_gameRule = data.rule;
		m_fightType = data.type;

        Logger.Warning("OnEnterGame, m_fightType: " + m_fightType + " m_gameRule " + m_gameRule);

        ConfigGameRule config = ConfigManager.GetConfig<ConfigGameRule>();
		m_gameRuleLine = config.GetLine(m_gameRule);
        m_mapRuleLine = ConfigManager.GetConfig<ConfigMapRule>().GetRule(data.map, gameRule);
		// The map id and rule row must be set before GetPreloadRes runs in the loading call,
		// because that method reads both.
		SceneManager.singleton.curMapId = data.map;

        if (FightVideoManager.isPlayFight)
        {
            // Video playback forces the pvp channel before the channel row is looked up, which
            // makes isPve depend on that channel.
            RoomModel.ChannelType = ChannelTypeEnum.pvp;
        }
        var channelInfo = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.ChannelId);
        m_isPve = channelInfo != null && channelInfo.IsPve;
        // Reads CheckGameTags on the rule line itself; without a rule line this is false.
        m_isZombieMode = gameRuleLine != null && gameRuleLine.CheckGameTags("zombie_mode");

		//跳跃高度
        m_jumpMaxHeightConfig = m_mapRuleLine != null ? m_mapRuleLine.JumpMaxHeight : GameSetting.PLAYER_JUMP_MAX_HEIGHT;
        SendUdp(new tos_fight_spectate() {player_id = PlayerSystem.roleId});
		AudioManager.StopBgMusic();

        // The battle scene loads only after the preload list has finished loading behind the
        // progress bar.
        UIManager.ShowLoadingWithProBar(GetPreloadRes(), ()=>{
            SceneManager.singleton.LoadBattleScene();
        });

        if(gameRule == "boss4newer")
        {
            ExtendFuncHelper.TrySetActive(PanelHallBattle.m_imgNewHandWorldBoss, false);
            PanelHallBattle.m_newHandWorldBossEffect.Hide();
            // Marks the newbie world boss as entered in the client values and saves it right away.
            GlobalConfig.clientValue.newHandWordBoss_enter = true;
            GlobalConfig.SaveClientValue("newHandWordBoss_enter");
        }

        if(gameRule == "bow")
        {
            PlayerBattleModel.Instance.bag_selected = true;
        }
    }

    private void OnGameInfo(toc_fight_game_info data)
    {
        Logger.Warning("OnGameInfo Start");
        // Places the battle start in local realtime. For example, at realtime 500 s with data.now
        // 120000 ms, the start is 380.
        m_startTime = Time.realtimeSinceStartup - data.now / 1000.0f;
		// The role list must be in place before the three Init calls. InitMainPlayer decides the
		// spectator mode and creates the camera switcher, the others build on that, and only then
		// are the mode scripts attached.
		m_roleList = data.list;
		Logger.LogCostTime(InitMainPlayer);
		Logger.LogCostTime(InitOtherPlayer);
		Logger.LogCostTime(InitWatchPlayer);
		RunBattleModeScript(true);

        PlayerBattleModel.Instance.initData(data);
        m_lastRecvUDPTime = 0;
        // Clears the last receive time so that the first-enter check can tell whether a move
        // packet has arrived since game info.
        TimerManager.SetTimeOut(2, CheckWebUDPFirstEnter);
    }

    //断线重连，首次断线检测
    void CheckWebUDPFirstEnter() {

        // While no move packet has arrived the receive time is 0, so the last test only requires
        // more than 2 seconds since level load. This reconnects and checks again every 2 seconds
        // until the first packet, on the web platform only.
        if (Driver.m_platform == EnumPlatform.web && !AntiCheatManager.IsCheat && m_lastRecvUDPTime == 0 && Time.timeSinceLevelLoad - m_lastRecvUDPTime > 2)
        {
            NetLayer.ReconnectUDP();
            TimerManager.SetTimeOut(2, CheckWebUDPFirstEnter);
        }
    }

    /// <summary>
    /// 断线重连
    /// </summary>
    public void CheckWebUDP() {
        // Applies only after the first packet. It needs more than 5 seconds of silence and more
        // than 2 seconds since the last reconnect. For example, last receive 10, now 16 and last
        // reconnect 13 give a reconnect, with 16 stored.
        if (Driver.m_platform == EnumPlatform.web && !AntiCheatManager.IsCheat && m_lastRecvUDPTime != 0 && Time.timeSinceLevelLoad - m_lastRecvUDPTime > 5 && Time.timeSinceLevelLoad-m_lastReconnectUDPTime>2)
        {
            m_lastReconnectUDPTime = Time.timeSinceLevelLoad;
            NetLayer.ReconnectUDP();
        }
    }

    private List<ResourceItem> GetPreloadRes()
    {
        // The battle panel's resources and the scene prefab load immediately by default; almost
        // everything else is added with loadImmediate false.
        var result = new List<ResourceItem>();
        var panel = new PanelBattle();
        result.AddRange(panel.GetPreloadRes());
        result.Add(new ResourceItem(PathHelper.GetScenePrefabPath(SceneManager.singleton.curMapId), EResType.Battle));
        result.Add(new ResourceItem(PathHelper.GetLightMapPath(SceneManager.singleton.curMapId), EResType.Battle,loadImmediate: false));
        if (RoomModel.IsGuideStage)
        {
            if (Driver.isMobilePlatform)
            {
                var panelGuide = new PanelGuide();
                result.AddRange(panelGuide.GetPreloadRes());
            }
            else
            {
                result.AddRange(new PanelGuidePC().GetPreloadRes());
            }
            
        }
		//枪王模式的icon
		if (CheckGameTags ("king_solo", "king_camp")) {
			result.Add (new ResourceItem ("Atlas/GunKing", EResType.Atlas,loadImmediate: false));
		}
		//诱饵捉敌的状态栏特效
        if (singleton.isHideModeOpen)
        {
            result.Add(new ResourceItem("Effect/duomaomao_xiaosan", EResType.Battle,loadImmediate: false));
        }
        //DOTA模式的状态栏特效
        if (singleton.isDotaModeOpen)
        {
            result.Add(new ResourceItem("Effect/baozha_siwang_tongyong", EResType.Battle,loadImmediate: false));
            result.Add(new ResourceItem("Effect/UI_yujing", EResType.Battle,loadImmediate: false));
            result.Add(new ResourceItem("Atlas/Survival", EResType.Atlas,loadImmediate: false));
            result.Add(new ResourceItem("UI/Battle/PanelBattleDotaScore", EResType.UI,loadImmediate: false));
            result.Add(new ResourceItem("Atlas/BigHead", EResType.Atlas,loadImmediate: false));
            result.Add(new ResourceItem("UI/Battle/PanelBattleBigHead", EResType.UI,loadImmediate: false));
        }
        //生存诱饵
        if (singleton.isSurvivalTypeModeOpen)
        {
			result.Add(new ResourceItem("Effect/baozha_siwang_tongyong", EResType.Battle,loadImmediate: false));
			result.Add(new ResourceItem("Effect/UI_yujing", EResType.Battle,loadImmediate: false));
            result.Add(new ResourceItem("Atlas/Survival", EResType.Atlas,loadImmediate: false));
            result.Add(new ResourceItem("UI/Battle/PanelBattleSurvivalScore", EResType.UI,loadImmediate: false));
			result.Add(new ResourceItem("UI/Battle/PanelBattleSurvival", EResType.UI,loadImmediate: false));
        }
        //丧尸模式
        if (singleton.isZombieTypeModeOpen)
        {
            result.Add(new ResourceItem("Atlas/Role", EResType.Atlas,loadImmediate: false));
            result.Add(new ResourceItem("UI/Zombie/PanelZombieSelect", EResType.UI,loadImmediate: false));
        }
        //大头照模式
        if (singleton.isBigHeadModeOpen)
        {
            result.Add(new ResourceItem("Atlas/BigHead", EResType.Atlas,loadImmediate: false));
            result.Add(new ResourceItem("UI/Battle/PanelBattleBigHead", EResType.UI,loadImmediate: false));
        }
        //战斗开始特效
        result.Add(new ResourceItem("Effect/UI_zhandoukaishi", EResType.UIEffect,loadImmediate: false));

        result.Add(new ResourceItem("Sounds/2D/battleStart", EResType.Audio,loadImmediate: false));

        //主角使用到的武器模型
        var bags = ItemDataManager.m_bags;
        // Only the first three bags are checked, and each weapon, secondary weapon and dagger that
        // resolves to a weapon row adds its model.
        for (int i = 0; i < 3 && i < bags.Length; i++)
        {
            ConfigItemWeaponLine config;
            config = ItemDataManager.GetItemByUid(bags[i].equip_list.WEAPON1) as ConfigItemWeaponLine;
            if (config != null)
            {
                result.Add(new ResourceItem("Weapons/" + config.MPModel, EResType.Battle, loadImmediate: false));
            }
            config = ItemDataManager.GetItemByUid(bags[i].equip_list.WEAPON2) as ConfigItemWeaponLine;
            if (config != null)
            {
                result.Add(new ResourceItem("Weapons/" + config.MPModel, EResType.Battle, loadImmediate: false));
            }

            config = ItemDataManager.GetItemByUid(bags[i].equip_list.DAGGER) as ConfigItemWeaponLine;
            if (config != null)
            {
                result.Add(new ResourceItem("Weapons/" + config.MPModel, EResType.Battle, loadImmediate: false));
                if (!string.IsNullOrEmpty(config.MPModel2))
                {
                    result.Add(new ResourceItem("Weapons/" + config.MPModel2, EResType.Battle, loadImmediate: false));
                }
            }
        }

        if (MainPlayer.singleton != null)
        {
            string path = MainPlayer.singleton.GetMPPrefabPath();
            if (!string.IsNullOrEmpty(path))
            {
                result.Add(new ResourceItem(path, EResType.Battle,loadImmediate: false));
            }

            string path2 = MainPlayer.singleton.GetMPDefaultPrefabPath();
            // The default prefab is added only when it differs from the current prefab, so the
            // same path isn't listed twice.
            if (path != path2 && !string.IsNullOrEmpty(path2))
            {
                result.Add(new ResourceItem(path2, EResType.Battle,loadImmediate: false));
            }
            if (singleton.isZombieTypeModeOpen)
            {
                string path3 = MainPlayer.singleton.GetMPDefaultMatrixZombiePath();
                if (!string.IsNullOrEmpty(path3))
                {
                    result.Add(new ResourceItem(path3, EResType.Battle,loadImmediate: false));
                }
                string path4 = MainPlayer.singleton.GetMPDefaultEliteZombiePath();
                if (!string.IsNullOrEmpty(path4))
                {
                    result.Add(new ResourceItem(path4, EResType.Battle,loadImmediate: false));
                }

            }
            if (!RoomModel.IsGuideStage)
            {
                string opPath = MainPlayer.singleton.GetMPOPPrefabPath();
                if (!string.IsNullOrEmpty(opPath))
                {
                    result.Add(new ResourceItem(opPath, EResType.Battle, loadImmediate: false));
                }
            }
        }
        
        // Extra resources named by the rule row are added last, all as battle resources.
        if(m_gameRuleLine != null && m_gameRuleLine.PreloadRes.Length > 0)
        {
            for (int i = 0; i < m_gameRuleLine.PreloadRes.Length; i++)
            {
                result.Add(new ResourceItem(m_gameRuleLine.PreloadRes[i], EResType.Battle, loadImmediate: false));
            }

        }
        return result;
    }

    public void InitMainPlayer(){
        // bViewBattle is true when the local role is found and is passed to CameraSwitcher as it
        // is. isViewBattleModel stores the opposite, and a spectator gets no main player.
        bool bViewBattle = true;

        p_fight_role roleData = null;

        foreach (p_fight_role role in m_roleList)
        {
            if (role.id == m_fightId)
            {
                roleData = role;
                break;
            }
        }
        if (roleData == null)
        {
            Logger.Log("战斗数据中无主角数据");
            bViewBattle = false;
        }

        m_kCameraSwitcher = new CameraSwitcher(bViewBattle);
        m_bIsViewBattleModel = !bViewBattle;
        if (m_bIsViewBattleModel) return;

        MainPlayer player = new MainPlayer();
        player.serverData.roleData = roleData;
        player.serverData.StartCamp = roleData.start_camp;
        player.GodTime = roleData.god_end;
        player.OnData_ActorData(roleData);
        player.SetState(roleData.state, true);
		// The entry is stored from MainPlayer.singleton rather than from the local player
		// variable.
		m_allPlayer[roleData.id] = MainPlayer.singleton;
    }

	public void InitOtherPlayer(){
		if (m_roleList == null) return;
		foreach (p_fight_role role in m_roleList){
			// Every role except the local fight id becomes an OtherPlayer.
			if (role.id != m_fightId){
				CreatePlayer(role);
			}
		}
	}

	public void InitWatchPlayer(){
		new FPWatchPlayer();
        new FreeViewPlayer();
    }

    OtherPlayer CreatePlayer(p_fight_role roleData)
    {
        // Takes the player from the PlayerManager pool. The role data is set before
        // OnData_ActorData and the state last. An existing entry with the same id is overwritten.
        OtherPlayer player = PlayerManager.NewObj<OtherPlayer>();
        player.serverData.roleData = roleData;
        player.GodTime = roleData.god_end;
        player.serverData.StartCamp = roleData.start_camp;
        player.OnData_ActorData(roleData);
        player.SetState(roleData.state, true);
        m_allPlayer[roleData.id] = player;
        return player;
    }

    BasePlayer RemovePlayer(int id)
    {
        BasePlayer player = singleton.GetPlayerById(id);
        if (player == null)
        {
            return null;
        }
        // A watch player is swapped for the player returned by Leave before it is removed and
        // announced.
        if (player is FPWatchPlayer)
        {
            player = FPWatchPlayer.singleton.Leave();
        }
        m_allPlayer.Remove(id);
        GameDispatcher.Dispatch("player_leave", player);

        // Survival AI that is still alive is first killed and set to state 2. With a config row
        // and an empty DieEffect, the release waits for deadDisappearTime; otherwise it happens at
        // once. Every path returns the player to the pool.
        if (isSurvivalTypeModeOpen && player.isAI)
        {
            if (player.isAlive)
            {
                player.Die(null, player.serverData.curWeapon, 2, default(Vector3), default(Vector3), default(Vector3));
                player.SetState(2, true);     // die or destroyed
            }
            if (player.configData != null && string.IsNullOrEmpty(player.configData.DieEffect))
            {
                TimerManager.SetTimeOut(player.deadDisappearTime, () =>
                {
                    player.Release(false);
                    PlayerManager.CacheObj(player);
                });
            }
            else
            {
                player.Release(false);
                PlayerManager.CacheObj(player);
            }
        }
        else
        {
            player.Release(false);
            PlayerManager.CacheObj(player);
        }
        return player;
    }
	public void RegisterPlayerGOHash(int iHashID,BasePlayer kBP)
	{
		// A duplicate hash is logged and ignored, so the first registration wins.
		if (m_dicGOHashIDPlayer.ContainsKey (iHashID)) {
			Logger.Warning("RegisterPlayerGOHashID, iHashID is existed " + iHashID);
			return;
		}
		
		
		m_dicGOHashIDPlayer.Add (iHashID, kBP);
	}

	public void UnRegisterPlayerGOHash(int iHashID)
	{
		if (!m_dicGOHashIDPlayer.ContainsKey (iHashID)) {
			return;
		}

		m_dicGOHashIDPlayer.Remove (iHashID);
	}
	public BasePlayer GetPlayerWithGOHash(int iHashID)
	{
		BasePlayer kBP = null;

		// Returns null for an unknown hash.
		m_dicGOHashIDPlayer.TryGetValue (iHashID, out kBP);

		return kBP;
	}

    public static int VisibleSkinnedMeshNum = 0;
    public void UpdatePlayer(){
        // Recounted from zero on each call. Released players aren't updated but still count if
        // their renderer is visible.
        VisibleSkinnedMeshNum = 0;
        foreach (KeyValuePair<int, BasePlayer> kv in m_allPlayer) {
			if (!kv.Value.released) {
				kv.Value.Update ();
			}
            if (kv.Value.isRendererVisible)
            {
                VisibleSkinnedMeshNum++;
            }
        }
    }

    public int GetOtherPlayerLayer(int iCamp,int actorType)
    {
        // Without a main player the layer is 0.
        if (MainPlayer.singleton == null)
        {
            return 0;
        }
        var serverData = MainPlayer.singleton.serverData;
        if (serverData.camp == 0)//对于无阵营模式，主角其他角色一定为不同阵营
        {
            return GameSetting.LAYER_VALUE_OTHER_PLAYER_ENEMY;
        }
        // The same camp gives the friend layer and any other camp the enemy layer, unless both
        // actors are type 302. For example, a type 302 main player in camp 1 and a type 302 player
        // in camp 2 share the friend layer.
        int layer = 0;
        if (iCamp == serverData.camp)
        {
            layer = GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND;
        }
        else
        {
            layer = GameSetting.LAYER_VALUE_OTHER_PLAYER_ENEMY;
            //猫王求生者无伤模式
            if (serverData.actor_type == 302 && actorType == serverData.actor_type)
            {
                layer = GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND;
            }
        }
        return layer;
    }

	#endregion

	#region IO
    public static void ShowTextMsgInPanel(string text, Color textColor, int fontSize = 18)
    {
        // The text goes out through the ui_tip_info event with a default font size of 18.
        GameDispatcher.Dispatch("ui_tip_info", text, textColor, fontSize);
	}
	#endregion

	public void SetPlayerById(int id, BasePlayer player)
	{
		// Overwrites any player already stored under the id.
		singleton.m_allPlayer[id] = player;
	}

	public BasePlayer GetPlayerById(int id){
		BasePlayer player = null;
		singleton.m_allPlayer.TryGetValue(id, out player);
		return player;
	}

    public BasePlayer GetPlayerByPid(long pid)
    {
        // A linear scan over all players that returns the first one with a matching pid.
        foreach (var item in singleton.allPlayer.Values)
        {
            if (item != null && item.serverData != null && item.serverData.pid==pid)
            {
                return item;
            }
        }
        return null;
    }

	public void EnableRoleBigCollider(bool value, bool enemyOnly = true)
	{
		foreach (KeyValuePair<int, BasePlayer> kv in m_allPlayer) 
		{
			// Only living OtherPlayers are changed; the main player and dead players keep their
			// current state.
			OtherPlayer haveCCPlayer = kv.Value as OtherPlayer;
			if (haveCCPlayer != null && haveCCPlayer.alive) 
			{
				haveCCPlayer.EnableCC (value);
			}
		}
	}

	public void EnableRoleBodyTrigger(bool value, bool enemyOnly = true)
	{
		foreach (KeyValuePair<int, BasePlayer> kv in m_allPlayer) 
		{
			OtherPlayer haveTriggerPlayer = kv.Value as OtherPlayer;
			if (haveTriggerPlayer != null && haveTriggerPlayer.alive) 
			{
                haveTriggerPlayer.EnableBodyPartTrigger(value, false);
			}
		}
	}

    public void EnableRoleBodyPartCollider(bool value, bool enemyOnly = true)
    {
        foreach (KeyValuePair<int, BasePlayer> kv in m_allPlayer)
        {
            OtherPlayer haveTriggerPlayer = kv.Value as OtherPlayer;
            if (haveTriggerPlayer != null && haveTriggerPlayer.alive)
            {
                // Body part colliders change only for enemies, for every living OtherPlayer in big
                // head or dota battles, or for all of them while the main player holds a healing
                // weapon.
                if (singleton.isBigHeadModeOpen || singleton.isDotaModeOpen || haveTriggerPlayer.isEnemy
                    || (MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null && MainPlayer.singleton.curWeapon.IsHeal))//给玩家去掉碰撞
                {
                    haveTriggerPlayer.EnableBodyPartCollider(value, false);
                }
            }
        }
    }

    public void DisanbleTeamMateCollider(bool on)
    {
        foreach (KeyValuePair<int, BasePlayer> kv in m_allPlayer)
        {
            OtherPlayer player = kv.Value as OtherPlayer;
            // Passing true turns the trigger flag off for every non-enemy OtherPlayer, and passing
            // false turns it back on.
            if (player != null && !player.isEnemy)
            {
                player.TurnColliderTrigger(!on);
            }
        }
    }

    /// <summary>
    /// 返回指定阵营、角色类型，玩家的Id列表
    /// </summary>
    /// <param name="camp"></param>
    public List<int> GetCampTeamsByActorType(int camp, int ActorType, PlayerType type = PlayerType.All)
    {
        List<int> list = new List<int>();
        foreach (var player in m_allPlayer.Values)
        {
            // Only All and CampNoAI add ids here; any other PlayerType gives an empty list.
            // CampNoAI matches on the start camp and on the exact actor type.
            switch (type)
            {
                case PlayerType.All:
                    list.Add(player.PlayerId);
                    break;
                case PlayerType.CampNoAI:
                    if (player.serverData != null && player.StartCamp == camp && player.serverData.actor_type == ActorType && !player.isAI)
                    {
                        list.Add(player.PlayerId);
                    }
                    break;
            }
        }
        return list;
    }

    /// <summary>
    /// 返回指定阵营，玩家的Id列表
    /// </summary>
    /// <param name="camp"></param>
    public List<int> GetCampTeams(int camp, PlayerType type = PlayerType.All)
    {
        List<int> list = new List<int>();
        foreach (var player in m_allPlayer.Values)
        {
            switch (type)
            {
                case PlayerType.All:
                    list.Add(player.PlayerId);
                    break;
                case PlayerType.AllNoAI:
                    if (!player.isAI)
                    {
                        list.Add(player.PlayerId);
                    }
                    break;
                case PlayerType.AllNoAIButBase:
                    if (!player.isAI || (player.configData != null && player.configData.SubType == "BASE"))
                    {
                        list.Add(player.PlayerId);
                    }
                    break;
                case PlayerType.CampAll:
                    if (player.serverData != null)
                    {
                        // In spy mode, camp membership uses the start camp and requires life above
                        // 0; in other modes it uses the current camp.
                        if (singleton.isSpyModeOpen ? (player.StartCamp == camp && player.serverData.life > 0) : player.Camp == camp)
                        {
                            list.Add(player.PlayerId);
                        }
                    }
                        break;
                case PlayerType.CampNoAI:
                if (player.serverData != null && player.Camp == camp && !player.isAI)
                {
                    list.Add(player.PlayerId);
                }
                break;
                case PlayerType.CampNoAIButBase:
                if (player.serverData != null && player.Camp == camp)
                {
                    if (!player.isAI || (player.configData != null && player.configData.SubType == "BASE"))
                    {
                        list.Add(player.PlayerId);
                    }
                }
                break;
            }
        }
        return list;
    }


    /// <summary>
    /// 返回诱饵自由模式玩家的Id列表
    /// </summary>
    /// <param name="camp"></param>
    public List<int> GetHideTeams(BasePlayer player)
    {
        List<int> list = new List<int>();
        // While the main player is alive every player is listed; after death only camp 1 is
        // listed.
        if (MainPlayer.singleton.isAlive)
        {
            foreach (var item in m_allPlayer.Values)
            {
                list.Add(item.PlayerId);
            }
        }
        else
        {
            foreach (var item in m_allPlayer.Values)
            {
                if (item.Camp == 1)
                {
                    list.Add(item.PlayerId);
                }
            }
        }
            
        return list;
    }

	/// <summary>
	/// 返回狙击模式玩家的Id列表
	/// </summary>
	public List<int> GetHumanTeams(BasePlayer player)
	{
		List<int> list = new List<int>();
		foreach (var item in m_allPlayer.Values)
		{
			// Lists only camp 1 players.
			if (item.Camp == 1)
			{
				list.Add(item.PlayerId);
			}
		}
		return list;
	}

	public List<int> GetSpyActorTypeTeams(int actorType)
	{
		List<int> list = new List<int>();
		foreach (var item in m_allPlayer.Values)
		{
			// Matches only on actor type, so players of every camp are included.
			if (item.serverData.actor_type == actorType)
			{
				list.Add(item.PlayerId);
			}
		}
		return list;
	}

	#region 向服务器发送信息Client=>Server
	internal static void  SendUdp( tos_base proto ){
		// Sends with the handle and rand id from the last fight enter.
		NetLayer.SendUdp(singleton.m_room_handle, singleton.m_rand_id, proto);
	}
	#endregion

    public void RunBattleModeScript(bool run)
    {
        var trans = Driver.singleton.transform;
        var transShow = trans.FindChild("BattleModeScript");
        // Passing false destroys the BattleModeScript child of the Driver and releases the notice
        // manager. Passing true creates that child or reuses the existing one.
        if (!run)
        {
            if (transShow != null)
                GameObject.Destroy(transShow.gameObject);

            if (BattleNoticeManager.Instance != null)
            {
                BattleNoticeManager.Instance.Release();
            }
            return;
        }
        GameObject go = null;
        if (transShow == null)
        {
            go = new GameObject("BattleModeScript");
            go.transform.SetParent(trans);
        }
        else
        {
            go = transShow.gameObject;
        }

		// 掉落 模式
		if (singleton.isDropGunModeOpen)
		{
			// AddMissingComponent keeps calls from adding a component twice, so running this again
			// on the same object leaves the existing behaviours in place.
			go.AddMissingComponent<DropGunBehavior>();
		}

        // 显示血量
        if (singleton.isShowDamge)
        {
            var damageManager = go.AddMissingComponent<DamageTipsManager>();
            // The rule row can't be null here, because isShowDamge already required it.
            damageManager.damgeShowType = m_gameRuleLine.DamgeShowType;
        }

        if (singleton.isDotaModeOpen)
        {
            go.AddMissingComponent<DotaBehavior>();
            go.AddMissingComponent<DotaBigHeadBehavior>();
        }

        //生存诱饵
        if (singleton.isSurvivalModeOpen)
        {
            go.AddMissingComponent<SurvivalEradicateBehavior>();
        }

        //死守模式
        if (singleton.isDefendModeOpen)
        {
            go.AddMissingComponent<SurvivalDefendBehavior>();
        }

        //死守boss
        if (singleton.isWorldBossModeOpen)
        {
            go.AddMissingComponent<SurvivalBehavior>();
        }

        //营救居民模式
        if (singleton.isRescueModeOpen)
        {
            go.AddMissingComponent<RescueBehavior>();
        }

        //爆破模式
        if (singleton.isExplodeModeOpen)
        {
            go.AddMissingComponent<BurstBehavior>();
        }

        //我为间谍模式
        if (singleton.isSpyModeOpen)
        {
            go.AddMissingComponent<SpyModeBehavior>();
        }

        //幽灵模式
        if (singleton.isGhostModeOpen)
        {
            go.AddMissingComponent<GhostModeBehavior>();
        }

        //随机装备模式
        if (singleton.isRandeQuipOpen)
        {
            go.AddMissingComponent<UtilmateLuanBehavior>();
        }

        //丧尸模式
        if (singleton.isZombieModeOpen)
        {
            go.AddMissingComponent<ZombieBehaviour>();
        }
        //丧尸英雄模式
        if (singleton.isZombieHeroModeOpen)
        {
            go.AddMissingComponent<ZombieHeroBehaviour>();
        }
        //丧尸终极模式
        if (singleton.isZombieUltimateModeOpen)
        {
            go.AddMissingComponent<ZombieUltimateBehaviour>();
        }

        //诱饵捉敌
        if (singleton.isHideModeOpen)
        {
            go.AddMissingComponent<HideBehavior>();
        }

        //轮次战
        if (singleton.isFightInTurnModeOpen)
        {
            go.AddMissingComponent<FightInTurnBehavior>();
        }

        //大头照模式
        if (singleton.isBigHeadModeOpen)
        {
            go.AddMissingComponent<BigHeadBehavior>();
        }

        //队长模式
        if (singleton.isTeamHeroModeOpen)
        {
            go.AddMissingComponent<TeamHeroBehaviour>();
        }
        //挑战模式
        if (singleton.isChallengeModeOpen)
        {
            go.AddMissingComponent<SurvivalChallengeBehavior>();
        }

        //暗器OW模式
        if (singleton.isDaggerOW)
        {
            go.AddMissingComponent<DaggerPointBehavior>();
        }

        //超人模式
        if (singleton.isSuperHero)
        {
            go.AddMissingComponent<SuperHeroBehavior>();
        }

        //高达模式
        if (singleton.isGundam)
        {
            go.AddMissingComponent<GundamBehavior>();
        }

        //抢宝箱模式
        if (singleton.isTreasure)
        {
            go.AddMissingComponent<RobTreasureBehavior>();
        }

        
        // These four managers are attached in every mode, and each call also creates a new
        // BattleNoticeManager.
        go.AddMissingComponent<StoryManager>();
        go.AddMissingComponent<TargetGuideManager>();
        go.AddMissingComponent<BattleTipsHandler>();
        go.AddMissingComponent<BattleSpectatorManager>();
        new BattleNoticeManager();
    }

}
