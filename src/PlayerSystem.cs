/*
 * Holds the logged-in player's state in static fields and keeps it current from server replies.
 * The login reply fills roleId and roleData. The other handlers overwrite single fields, cached
 * lists and recharge codes, then raise GameDispatcher events so views refresh. Request methods
 * only send packets through NetLayer. Helpers read the cached state to answer questions about
 * money, deployed heroes, first purchases and feature unlocks, and decode a server id packed
 * inside a role id. Several helpers and handlers dereference roleData, so they need the login
 * reply to have been handled first, and a play-time tracker saves today's online seconds on a
 * repeating TimerManager timeout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 玩家模块
/// 内部缓存玩家背包，充值等信息
/// </summary>
static class PlayerSystem
{
    /// <summary>快速获取玩家服id</summary>
    public static Int64 roleId;

    /// <summary>战场玩家信息</summary>
    public static RoleData roleData;

    /// <summary>体力数据</summary>
    public static toc_player_survival_data survival_data;

    /// <summary>默认上阵英雄</summary>
    static toc_player_default_fight_roles.role[] _equip_roles;

    /// <summary>buff数据</summary>
    public static toc_player_buff_list.buff[] buff_data;

    // <summary>战斗统计</summary>
    public static CDict fightStat;
    //充值数据
    /// <summary>充值数据</summary>
    static Dictionary<int, int> _recharge_data = new Dictionary<int, int>();

    /// <summary>
    /// Hero sex code, set from the default-roles reply and from the set-sex reply, and exposed
    /// read-only through heroSex.
    /// </summary>
    static int _hero_sex;

    /// <summary>
    /// Set outside this code; when a diamond total arrives that is not lower than the current one
    /// while this is true, the attribute handler may open the rating prompt and then clears it.
    /// </summary>
    public static bool isPaying = false;

    /// <summary> 主城社交媒体数据  extra: typ = KKSG.toc_player_social_join_media</summary>
    public static toc_player_social_join_media media_data;
    /// <summary> 玩家升级效果延迟特效值 （PanelSettle关闭时播放）</summary>
    public static int delay_levelup_effect_value;

    /// <summary>
    /// Seconds timestamp taken at each login; the two battle times below are reset to -1 at each
    /// login.
    /// </summary>
    public static int this_login_time;
    public static int last_intbattle_time;
    public static int last_outbattle_time;

    //========================================

    /// <summary>快速获取当前登录服角色所在服id</summary>
    public static int serverId
    {
        get
        {
            // The low 4 bits of the id give the server id's bit width minus one, and the server id
            // is read from the bits just above them. Example: roleId 0x123 has low nibble 3, so
            // the width is 4 and (0x123 >> 4) & 0xF = 0x12 & 0xF = 2.
            int num = (int)(roleId & 0xF) + 1;
            Int64 num1 = (roleId >> 4) & ((1 << num) - 1);
            return (int) num1;
        }
    }

    #region 角色跨服系统
    /// <summary>
    /// Looks up the actor in the world to get its packed id; when the actor is not found, id 0 is
    /// used, which decodes to server 0 and gets a prefix only if that server is listed.
    /// </summary>
    public static string GetRoleNameFullByActorId(string name, int actorId)
    {
        BasePlayer target = WorldManager.singleton.GetPlayerById(actorId);
        if (target != null)
        {
            return GetRoleNameFull(name, target.Pid);
        }

        return GetRoleNameFull(name, 0);
    }

    /// <summary>获取真正所在的服务器Id跨服之后会报所在服务器Id，非跨服等于serverId</summary>
    /// <param name="id">玩家id</param>
    /// <returns>服务器id</returns>
    public static int GetRealServerId(Int64 id)
    {
        // Same decoding as serverId but for any packed id, so passing roleId returns serverId.
        int num = (int)(id & 0xF) + 1;
        Int64 num1 = (id >> 4) & ((1 << num) - 1);
        return (int) num1;
    }

    /// <summary>跨服角色</summary>
    /// <param name="id">玩家id</param>
    /// <returns>是否跨服</returns>
    public static bool IsCrossServerRole(Int64 id)
    {
        // True when the decoded server ids differ; an id from the local server gives false.
        int actServerID = GetRealServerId(id);
        int myServerID = GetRealServerId(roleId);
        return actServerID != myServerID;
    }

    public static string GetRoleSeverName(Int64 id)
    {
        // Decodes the server id the same way, then takes the first server list entry with that id:
        // its short name, or the number as text when the short name is empty. An id with no
        // matching entry yields an empty string.
        int num = (int)(id & 0xF) + 1;
        Int64 num1 = (id >> 4) & ((1 << num) - 1);
        string ret = "";
        var serList = GlobalConfig.serverList;
        for (int i = 0; i < serList.Length; i++)
        {
            if (serList[i].ServerId == num1)
            {
                if (!string.IsNullOrEmpty(serList[i].ShortServerName))
                {
                    ret = serList[i].ShortServerName;
                    break;
                }
                else
                {
                    ret = num1.ToString();
                    break;
                }
            }
        }

        return ret;
    }

    public static string GetRoleSeverCNName(Int64 id)
    {
        // Same lookup as GetRoleSeverName but returns the full ServerName field.
        int num = (int)(id & 0xF) + 1;
        Int64 num1 = (id >> 4) & ((1 << num) - 1);
        string ret = "";
        var serList = GlobalConfig.serverList;
        for (int i = 0; i < serList.Length; i++)
        {
            if (serList[i].ServerId == num1)
            {
                if (!string.IsNullOrEmpty(serList[i].ServerName))
                {
                    ret = serList[i].ServerName;
                    break;
                }
                else
                {
                    ret = num1.ToString();
                    break;
                }
            }
        }
        
        return ret;
    }

    public static string GetRoleNameFull(string name,long id)
    {
        // Returns the bare name unless the channel is cross-server and the matching switch is on:
        // negative ids use the AI fake-name switch, non-negative ids the role switch. Example:
        // short server name S1 and name Bob give [S1]Bob.
        if (!Driver.IsCrossServerChannel())
        {
            return name;
        }
        if (id < 0 && !Driver.IsAiFakeCrossServerName())
        {
            return name;
        }
        if (id >= 0 && !Driver.IsRoleCrossServerName())
        {
            return name;
        }

        string strServerName = GetRoleSeverName(id);
        // An unlisted server yields an empty name, so no empty brackets are produced.
        if (string.IsNullOrEmpty(strServerName))
        {
            return name;
        }
        return string.Format("[{0}]{1}", strServerName, name); 
    }
    #endregion

    #region 玩家协议和主协议
    /// <summary>选择角色进入游戏</summary>
    static void Toc_login_select(toc_login_select proto)
    {
        // roleId and roleData are stored first because the level and creation-time checks below
        // read roleData.
        roleId = proto.id;
        roleData = proto.data;

        if (roleData.level >= 10)
        {
            SdkManager.ShowAssistant();
        }

        // Marks the player as new when the creation time is at or after the configured cut-off;
        // int.Parse throws if that config value is not an integer.
        ActivityFrameDataManager.newPlayerInfo_isNew = roleData.create_time >= int.Parse(ConfigMisc.GetValue("new_player_create_time"));

        this_login_time = TimeUtil.GetNowTimeStamp();
        last_intbattle_time = -1;
        last_outbattle_time = -1;
        // Key-only packet with no value; nothing in this class handles a reply to it.
        SendMsg("fight_stat");

        //write server info
        string path = Application.persistentDataPath + "/dba-info";
        // Overwrites the file with the role id as ASCII digits on each login.
        System.IO.File.WriteAllText(path, roleId.ToString(), System.Text.Encoding.ASCII);

        // The hall panel is opened only after listeners have received the join event.
        GameDispatcher.Dispatch("main_player_join", proto);
        UIManager.PopRootPanel<PanelHall>();
    }

    public static bool CheckMoney(int value, EnumMoneyType cur_type)
    {
        // Returns false while roleData is null and for any currency type not named in the
        // condition; otherwise it is true when the balance is at least value.
        bool ret = false;
        if (roleData != null)
        {
            if (cur_type == EnumMoneyType.COIN && roleData.coin >= value
                  || cur_type == EnumMoneyType.MEDAL && roleData.medal >= value
                  || cur_type == EnumMoneyType.CORPS_COIN && roleData.corps_coin >= value
                  || cur_type == EnumMoneyType.DIAMOND && roleData.diamond >= value
                  || cur_type == EnumMoneyType.EVENTCOIN_002 && roleData.eventcoin_002 >= value
                  || cur_type == EnumMoneyType.CASH && roleData.cash >= value
				  || cur_type == EnumMoneyType.ACTIVE_COIN && roleData.active_coin >= value)
            {
                ret = true;
            }
        }

        return ret;
    }

    public static bool CheckMoney(int value, EnumMoneyType cur_type, string msg
                                          , Action onOk = null, Action onCancel = null
                                          , bool showCloseBtn = true, bool showCancel = false
                                          , string okLabel = null, string cancelLabel = null)
    {
        // The dialog appears only when the balance is short; the check result is returned either
        // way.
        bool ret = CheckMoney(value, cur_type);
        if (!ret)
        {
            // Fills in a default message when none is given: coin, medal and corps coin each have
            // their own text, and every other type gets the diamond top-up prompt.
            if (string.IsNullOrEmpty(msg))
            {
                if(cur_type == EnumMoneyType.COIN)
                {
                    msg = "Мало монет - получите его в Быстрых стартах";
                }
				else if(cur_type == EnumMoneyType.MEDAL)
                {
                    msg = "Мало почёта - получите его в Быстрых стартах";
                }
                else if(cur_type == EnumMoneyType.CORPS_COIN)
                {
                    msg = "Мало монет отряда, получите ещё после взноса в отряд";
                }
                else
                {
                    msg = "Мало  алмазов, пополнить?";
                }
            }
            
            // A caller-supplied onOk keeps its okLabel; otherwise both are replaced: coin and
            // medal open the battle panel, corps coin the donation popup, and every other type the
            // recharge screen.
            if(onOk == null)
            {
                if(cur_type == EnumMoneyType.COIN)
                {
                    okLabel = "В бой";
                    onOk = delegate ()
                    {
                        UIManager.ShowPanel<PanelHallBattle>();
                    };
                }
				else if (cur_type == EnumMoneyType.MEDAL)
                {
                    okLabel = "В бой";
                    onOk = delegate () {
                        UIManager.ShowPanel<PanelHallBattle>();
                    };
                }
                else if(cur_type == EnumMoneyType.CORPS_COIN)
                {
                    okLabel = "Сдел. взнос";
                    onOk = delegate ()
                    {
                        UIManager.PopPanel<PanelCorpsDonate>(null, true, null, LayerType.POP, 0.75f);
                    };
                }
                else
                {
                    okLabel = "Пополн.";
                    onOk = delegate ()
                    {
                        SceneManager.singleton.OpenRecharge();
                    };
                }
            }

            UIManager.ShowTipPanel(msg, onOk, onCancel, showCloseBtn, showCancel, okLabel, cancelLabel);
        }
        return ret;
    }

    /// <summary>
    /// 是否为已经上阵的英雄
    /// </summary>
    /// <param name="uid">英雄uid</param>
    /// <returns></returns>
    public static bool isEquipRole(int uid)
    {
        // False until the default roles have arrived or when the list is empty; otherwise it scans
        // the list by uid.
        bool isEquip = false;
        if (_equip_roles != null && _equip_roles.Length > 0)
        {
            foreach (var data in _equip_roles)
            {
                if (data.uid == uid)
                {
                    isEquip = true;
                    break;
                }
            }
        }
        return isEquip;
    }

    /// <summary>
    /// 根据阵位获取英雄信息
    /// </summary>
    /// <param name="camp">阵位</param>
    /// <returns></returns>
    public static ConfigItemRoleLine  getEquipRoleInfo(int camp)
    {
        // Camp must be positive. The first entry with that camp is resolved to an item by uid, and
        // the result is null when no entry matches or the item is not a ConfigItemRoleLine.
        ConfigItemRoleLine heroRole = null;
        if (camp > 0 && _equip_roles != null)
        {
            foreach (var data in _equip_roles)
            {
                if (data.camp == camp)
                {
                    heroRole = ItemDataManager.GetItemByUid(data.uid) as ConfigItemRoleLine;
                    break;
                }
            }
        }
        return heroRole;
    }

    public static int heroSex
    {
        get
        {
            return _hero_sex;
        }
    }

	public static bool IsFirstBuy(int code)
	{
		// TryGetValue leaves count at 0 for unknown codes, and the recharge reply stores 1 for
		// each listed code, so true means the code was not in the last recharge list.
		int count = 0;
		_recharge_data.TryGetValue(code, out count);
		
		return count == 0;
	}

    public static void WakeupCMSystem(object running)
    {
        // Passing false cancels the pending wakeup first. The timer update runs before the
        // thresholds so they use today's refreshed total.
        if (!((bool)running))
        {
            TimerManager.RemoveTimeOut(WakeupCMSystem);
        }
        WakeupCMTimer(running);

        // Thresholds are in seconds, and the next wakeup is the gap to the next mark at 60, 120,
        // 175 or 180 minutes. Example: 7800 s (130 min) is past 120 min, so the 2-hour tip shows
        // and waiting_time = 10500 - 7800 = 2700 s.
        int today_online_time = GlobalConfig.clientValue.today_online_time;
        int waiting_time = 0;
        int sec_min = 60;
        if (today_online_time >= 180 * sec_min)
        {
            // At 180 minutes or more the tip shows and no further wakeup is scheduled.
            UIManager.ShowTipPanel("Вы играете уже 3 часа, доход в игре уполовинен, после 5 часов игры вы не будете получать награду");
            return;
        }
        else if (today_online_time >= 175 * sec_min)
        {
            waiting_time = 180 * sec_min - today_online_time;
            UIManager.ShowTipPanel("Время игры почти 3 часа");
        }
        else if (today_online_time >= 120 * sec_min)
        {
            waiting_time = 175 * sec_min - today_online_time;
            UIManager.ShowTipPanel("Время игры почти 2 часа");
        }
        else if (today_online_time >= 60 * sec_min)
        {
            waiting_time = 120 * sec_min - today_online_time;
            UIManager.ShowTipPanel("Время игры почти 1 час");
        }
        else
        {
            waiting_time = 60 * sec_min - today_online_time;
        }
            
        // Reschedules itself; below 60 minutes this happens without any tip.
        TimerManager.SetTimeOut(waiting_time, WakeupCMSystem, true);
    }

    /// <summary>
    /// Handle of the pending 600-second save timeout, or 0 when none has been set.
    /// </summary>
    static int _cm_timer = 0;
    static void WakeupCMTimer(object running)
    {
        // Stopping clears a pending timeout, but a new one is set at the end of every call.
        if (_cm_timer != 0 && !((bool)running))
        {
            _cm_timer = 0;
            TimerManager.RemoveTimeOut(WakeupCMTimer);
        }

        DateTime dtTime = TimeUtil.GetNowTime();
        DateTime dtLast = TimeUtil.GetTime(GlobalConfig.clientValue.last_online_stamp);
        int time = GlobalConfig.clientValue.today_online_time;
        // A stored stamp from another calendar day restarts the total at 0. When running, counting
        // resumes from today's midnight; otherwise the baseline is now, so no time is added.
        if (dtLast.Year != dtTime.Year || dtLast.DayOfYear != dtTime.DayOfYear)
        {
            dtLast = (bool)running ? TimeUtil.GetTodayTime(0, 0, 0) : dtTime; //服务器零点
            time = 0;
        }
        if ((bool)running)
        {
            // Adds the seconds since the last stamp. Example: last stamp 10:00, now 10:10, stored
            // total 3000 gives 3600.
            time += (int)(dtTime - dtLast).TotalSeconds;
        }

        GlobalConfig.clientValue.last_online_stamp = TimeUtil.GetTimeStamp(dtTime);
        GlobalConfig.clientValue.today_online_time = time;
        Logger.Log("==========防沉迷系统数据更新：最后在线时间-" + TimeUtil.GetTime(GlobalConfig.clientValue.last_online_stamp)
            + "  当天在线总时长-" + GlobalConfig.clientValue.today_online_time);

        // Persists both values so the daily total survives restarts within the same day.
        GlobalConfig.SaveClientValues("last_online_stamp", "today_online_time");

        _cm_timer = TimerManager.SetTimeOut(600, WakeupCMTimer, true);
    }

    /// <summary>公会争霸是否开启</summary>
    /// <param name="level">自定义等级参数</param>
    /// <returns> 公会争霸是否开启 </returns>
    public static bool IsRankMatchOpen(int level = -1)
    {
        // A level of -1 means use the player's own level; any other value is compared instead. The
        // unlock level is fixed at 20.
        int cmp_level = roleData.level;
        if (level != -1)
        {
            cmp_level = level;
        }

        return cmp_level >= 20;
    }

    /// <summary>军团战是否开启开启</summary>
    /// <param name="level">自定义等级参数</param>
    /// <returns> 军团战是否开启开启 </returns>
    public static bool IsCorpsMatchOpen(int level = -1)
    {
        int cmp_level = roleData.level;
        if (level != -1)
        {
            cmp_level = level;
        }

        // The unlock level comes from the join_corps_limit_level config row instead of a constant.
        ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("join_corps_limit_level");
        int limit_level = line.ValueInt;
        return cmp_level >= limit_level;
    }
    #endregion

    #region 玩家充值协议
    /// <summary>获取充值记录</summary>
    public static void TosGetRechargeData()
    {
        // Only sends the request; nothing is cached here.
        NetLayer.Send(new tos_player_recharge_info());
    }
    #endregion

    #region 玩家buff管理协议
    /// <summary>获取玩家buff数据</summary>
    public static void TosGetBuffData()
    {
        NetLayer.Send(new tos_player_buff_list());
    }
    #endregion

    #region 玩家主英雄上阵相关
    /// <summary>获取玩家默认主将数据</summary>
    public static void TosGetDefaultRoles()
    {
        NetLayer.Send(new tos_player_default_fight_roles());
    }

    /// <summary>
    /// 设置默认英雄角色，默认的角色带到任何阵容中去
    /// </summary>
    /// <param name="camp">上阵角色的阵位，11000=先锋阵位，1011005=主阵位</param>
    /// <param name="uid">角色uid</param>
    public static void TosSetDefaultRole(int uid, int camp = 0)
    {
        // camp defaults to 0; the set-role handler updates the cached entry whose camp matches the
        // reply.
        NetLayer.Send(new tos_player_set_default_role() { role_uid = uid, camp = camp });
    }

    /// <summary>重命名昵称</summary>
    public static void TosRenameRoleName(string name)
    {
        NetLayer.Send(new tos_player_rename() { name = name });
    }

    /// <summary>更改军团名称</summary>
    public static void ToRenameCorpsName(int panel, int icon, int color, string corps_name)
    {
        // The panel argument is sent in the message field spelled pannel.
        NetLayer.Send(new tos_corps_change_name() { pannel = panel, icon = icon, color = color, corps_name = corps_name });
    }

    //修改性别
    public static void TosSetHeroSex(int sex)
    {
        NetLayer.Send(new tos_player_set_hero_sex() { sex = sex });
    }
    #endregion

    #region 玩家充值协议回调
    /// <summary>充值记录查询回调 extra: list = KKSG.toc_player_recharge_info</summary>
    static void Toc_player_recharge_info(toc_player_recharge_info data)
    {
        // Rebuilds the set of bought codes from scratch. A null or empty list leaves it empty, so
        // IsFirstBuy returns true for every code, and duplicate codes collapse into one entry.
        _recharge_data.Clear();
        if (data.recharge_id_list != null && data.recharge_id_list.Length > 0)
        {
            foreach (int code in data.recharge_id_list)
            {
                _recharge_data[code] = 1;
            }
        }
    }
    #endregion

    #region 玩家属性变更协议回调
    /// <summary>玩家属性变更 extra: key = String, val = None</summary>
    static void Toc_player_attribute(CDict data)
    {
        // The payload sits under val, and key, the new value and reason are read from that inner
        // dictionary. Values are converted with Convert, which throws on non-numeric input.
        data = data.Get("val") as CDict;
        string key = data.Str("key");
        object value = data.Get("val");
        int reason = data.Int("reason");
        switch (key)
        {
            case "honor_joke":
                roleData.honor_joke = Convert.ToInt32(value);
                GameDispatcher.Dispatch("mainplayer_info_change");
                break;
            case "honor":
                roleData.honor = Convert.ToInt32(value);
                GameDispatcher.Dispatch("mainplayer_info_change");
                break;
            case "add_exp":
                roleData.exp = Convert.ToInt32(value);
                GameDispatcher.Dispatch("mainplayer_info_change");
                break;
            case "add_money":

                // 刷新货币
                string type = data.Get("typ").ToString();
                if (type == "coin")
                {
                    roleData.coin = Convert.ToInt32(value);
                }
                else if (type == "diamond")
                {
                    // A diamond total that does not drop while a payment is pending may open the
                    // rating prompt, and it always ends the pending state.
                    if (roleData.diamond <= Convert.ToInt32(value) && isPaying)
                    {
                        if(SdkManager.isGoComment())
                        {
                            SdkManager.m_logFrom = 2;
                            SdkManager.getStarComment();
                        }
                        isPaying = false;
                    }
                    // For reason 2002 the bought amount is the new total minus the old one, so the
                    // tip must come before the field is overwritten. Example: going from 100 to
                    // 160 shows 60.
                    if (reason == 2002)
                    {
                        TipsManager.Instance.showTips("Куплено" + (Convert.ToInt32(value) - roleData.diamond).ToString() + "Алмазы");
                    }
                    
                    roleData.diamond = Convert.ToInt32(value);
                }
                else if (type == "medal")
                {
                    roleData.medal = Convert.ToInt32(value);
                }
                else if (type == "cash")
                {
                    roleData.cash = Convert.ToInt32(value);
                }
                else if (type == "corps_coin")
                {
                    roleData.corps_coin = Convert.ToInt32(value);
                }
                else if (type == "blue_stone")
                {
                    roleData.blue_stone = Convert.ToInt32(value);
                }
                else if (type == "purple_stone")
                {
                    roleData.purple_stone = Convert.ToInt32(value);
                }
                else if (type == "white_stone")
                {
                    roleData.white_stone = Convert.ToInt32(value);
                }
                else if (type == "eventcoin_002")
                {
                    roleData.eventcoin_002 = Convert.ToInt32(value);
                    // This currency is mirrored into a fake item so item views show the same
                    // count.
                    FakeItem.EVENTCOIN_002.item_cnt = roleData.eventcoin_002;
                    ItemDataManager.UpdateItemData(FakeItem.EVENTCOIN_002, 0);
                }
                else if (type == "active_coin")
                {
                    roleData.active_coin = Convert.ToInt32(value);
                    GameDispatcher.Dispatch("mainplayer_info_change");
                }
                else if (type == "talent")
                {
                    roleData.talent = Convert.ToInt32(value);
                    GameDispatcher.Dispatch("mainplayer_info_change");
                }
                else if (type == "treasure")
                {
                    roleData.treasure = Convert.ToInt32(value);
                    GameDispatcher.Dispatch("mainplayer_info_change");
                    GameDispatcher.Dispatch("ui_bubble_change");
                }
                else
                {
                    Logger.Warning("未处理的货币变更  type:" + type + ", value:" + value);
                }
                // Raised after every money change, so some branches raise the event twice.
                GameDispatcher.Dispatch("mainplayer_info_change");
                break;

            case "vip_acc_diamonds":
                // Stored as unsigned, so the value is converted with ToUInt32.
                roleData.vip_acc_diamonds = Convert.ToUInt32(value);
                GameDispatcher.Dispatch("mainplayer_info_change");
                break;
            case "vip_level":
                roleData.vip_level = Convert.ToInt32(value);
                GameDispatcher.Dispatch("mainplayer_info_change");
                GameDispatcher.Dispatch("ui_bubble_change");
                break;

            case "level_up":
                int old_level = roleData.level;
                roleData.level = Convert.ToInt32(value);

                // The assistant opens exactly on reaching level 10, in line with the login check
                // for level 10 and above.
                if (roleData.level == 10)
                {
                    SdkManager.ShowAssistant();
                }

                GameDispatcher.Dispatch("mainplayer_info_change");
                GuideManager.TryContinueGuide();

                // Level-up effects run only when the level actually rises.
                if (roleData.level > old_level)
                {
                    if((Driver.m_platform == EnumPlatform.web || Driver.m_platform == EnumPlatform.pc))
                    {
                        DockingModule.DockingService.SendRoleLevelChangeLog(roleData.level.ToString());
                    }
                    GameDispatcher.Dispatch<int, int>("mainplayer_level_up", old_level, roleData.level);

                    // During a fight or while the settle panel is open, the popup is deferred by
                    // storing the old level; otherwise the value is reset to 0 and the popup opens
                    // now.
                    if (WorldManager.singleton.fightEntered || UIManager.IsOpen<PanelSettle>())
                    {
                        delay_levelup_effect_value = old_level;
                    }
                    else
                    {
                        delay_levelup_effect_value = 0;
                        UIManager.PopPanel<PanelRoleLevelup>(new object[] { old_level, roleData.level }, false, null, LayerType.POP, 0.75f);
                    }
                }

                // Logs old_level + 1, which is the new level for a one-level gain.
                int level = old_level + 1;
                SdkManager.LogRoleLevel(level.ToString(), SdkManager.m_serverId);

                Logger.Error("等级" + (old_level + 1));
                break;

            default:
                Logger.Warning("未处理的player属性变更  key:" + key + ", value:" + value);
                break;
        }
    }

    /// <summary>角色昵称变更回调 extra: name = String</summary>
    static void Toc_player_rename(toc_player_rename data)
    {
        roleData.name = data.name;
        TipsManager.Instance.showTips("Переименовано");
        GameDispatcher.Dispatch("mainplayer_info_change");
    }

    /// <summary>角色换头像回调 extra: icon = Int32</summary>
    static void Toc_player_set_icon(toc_player_set_icon data)
    {
        roleData.icon = data.icon;
        GameDispatcher.Dispatch("ui_role_icon_changed");
    }
    #endregion

    #region 玩家主将相关回调
    /// <summary>获取默认上阵角色</summary>
    /// <extra proto="KKSG.toc_player_default_fight_roles" />
    static void Toc_player_default_fight_roles(toc_player_default_fight_roles data)
    {
        // Keeps the received array itself, and later set-role replies edit its entries in place.
        _equip_roles = data.roles;
        _hero_sex = data.hero_sex;
        GameDispatcher.Dispatch("proxy_player_default_role_updated");
    }

    /// <summary>修改英雄性别</summary>
    static void Toc_player_set_hero_sex(toc_player_set_hero_sex data)
    {
        _hero_sex = data.sex;
        // Only an open depot panel is refreshed.
        if(UIManager.IsOpen<PanelDepot>())
        {
            UIManager.GetPanel<PanelDepot>().UpdateView(0);
        }        
    }

    /// <summary>设置默认上阵英雄角色</summary>
    static void Toc_player_set_default_role(toc_player_set_default_role data)
    {
        // Changes the uid of the first entry whose camp matches. A camp that is not in the list
        // adds nothing, yet the update event still fires.
        foreach (var rdata in _equip_roles)
        {
            if (rdata.camp == data.camp)
            {
                rdata.uid = data.role_uid;
                break;
            }
        }
        GameDispatcher.Dispatch("proxy_player_default_role_updated");
    }
    #endregion

    #region 玩家buff数据
    public static void MockTocPlayerBuff()
    {
        // Feeds the cached buffs back through the list handler, which drops any that have expired
        // since.
        Toc_player_buff_list(new toc_player_buff_list() { list = buff_data });
    }

    /// <summary>buff列表 extra: list = KKSG.toc_player_buff_list</summary>
    static void Toc_player_buff_list(toc_player_buff_list data)
    {
        // Keeps only buffs whose time_limit is still after the current timestamp. Example: at now
        // 1000, limits 900 and 1200 keep only the 1200 buff.
        List<toc_player_buff_list.buff> list = new List<toc_player_buff_list.buff>();
        for (int i = 0; i < data.list.Length; i++)
        {
            if (TimeUtil.GetNowTimeStamp() < data.list[i].time_limit)
            {
                list.Add(data.list[i]);
            }
        }
        buff_data = list.ToArray();
    }

    /// <summary>体力信息  extra: proto = KKSG.toc_player_survival_data</summary>
    static void Toc_player_survival_data(toc_player_survival_data data)
    {
        survival_data = data;
    }
    #endregion

    #region 玩家无返回值特殊操作
    /// <summary>
    /// 发送一个key-value消息（无返回）
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public static void SendMsg(string key, object value = null)
    {
        // Builds a generic player packet; val is left out when value is null.
        CDict pack = new CDict();
        pack["typ"] = "player";
        pack["key"] = key;
        if (value != null)
        {
            pack["val"] = value;
        }
        NetLayer.SendPack(pack);
    }
    #endregion

    /// <summary>
    /// Null until the full tag list arrives; the update handler reads it.
    /// </summary>
    public static List<toc_player_tag_list.p_tag> m_tagList = null;
    /// <summary>基本标记列表 extra: list = LIST_DICT</summary>
    static void Toc_player_tag_list(toc_player_tag_list data)
    {
        // Replaces the list with a fresh copy of the reply's tags.
        m_tagList = new List<toc_player_tag_list.p_tag>();
        for (int i = 0; i < data.tag_list.Length; ++i )
        {
            m_tagList.Add(data.tag_list[i]);
        }
    }

    /// <summary>基本标记变更 extra: tag_id = Int32, value = String, key = String</summary>
    static void Toc_player_update_tag(toc_player_update_tag data)
    {
        bool hasChange = false;
        // Every entry with the tag id gets the new value; if none matches, a new tag is appended.
        for(int i = 0; i < m_tagList.Count; ++i)
        {
            if (m_tagList[i].tag_id == data.tag_id)
            {
                m_tagList[i].value = data.value;
                hasChange = true;
            }
        }
        if(!hasChange)
        {
            toc_player_tag_list.p_tag p_tag = new toc_player_tag_list.p_tag();
            p_tag.tag_id = data.tag_id;
            p_tag.value = data.value;
            m_tagList.Add(p_tag);
        }
    }

    /// <summary>小号通知 extra: reason = Int32</summary>
    static void Toc_player_close_agent(toc_player_close_agent data)
    {
        // Stored for readers elsewhere; nothing in this class acts on them.
        m_closeCode = data.reason;
        m_closeMsg = data.msg;
    }

    /// <summary>返回加入全球语言聊天室的状态，1=已加入，0=未加入</summary>
    static void Toc_player_social_join_media(toc_player_social_join_media data)
    {
        media_data = data;
    }
    
    internal static int m_closeCode = 0;
    internal static string m_closeMsg = "";

    public static string GetAreaFull(string area)
    {
        // Returns the area in brackets only on overseas builds with a non-empty area; otherwise it
        // returns an empty string.
        if (area != "" && SdkManager.IsOverSea)
        {
            return "[" + area + "]";
        }
        return "";
    }
}
