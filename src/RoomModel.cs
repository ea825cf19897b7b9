/*
 * Keeps the client's view of the room it is in and drives the room UI and join requests. Server
 * messages arrive through the static Toc_ handlers. Room info sets m_roomInfo, m_lastRoomInfo and
 * the channel type, then opens the panel for that type. A leave message records its reason in
 * m_roomLeaveType and clears m_roomInfo, and ShowBattleEndPanel later reads both to pick where to
 * return. Joining a room or following a role runs in stages: JoinRoom, FollowRole and FollowFriend
 * feed EnterRoom, which checks the channel, stores the request in the m_join fields and may run a
 * rule-specific loadout check; CheckPassword and EnterRoomWithPassword then send it, and the error
 * handlers offer a spectator retry. The file also holds reward group data and the renderers for
 * survival reward lists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// All state is static, so there is one current room and one pending join at a time; a new join
/// request overwrites the m_join fields of an earlier one.
/// </summary>
internal static class RoomModel
{
    public static bool m_roomswitch = false; //auto join other rank panel
    /// <summary>
    /// Non-null exactly while in a room; IsInRoom and ChannelId depend on it, and both the leave
    /// handler and SetCustomRoomLeaveType set it back to null.
    /// </summary>
    static toc_room_info m_roomInfo;
    /// <summary>
    /// Set together with m_roomInfo but never cleared here, so it still holds the last room after
    /// leaving.
    /// </summary>
    static toc_room_info m_lastRoomInfo;
    /// <summary>
    /// Written by room info, by both room-list replies and by accepting the full-channel prompt;
    /// IsDivideByPlat reads it.
    /// </summary>
    public static int m_channel = 0;
    /// <summary>
    /// Not cleared on leave, so ShowBattleEndPanel can still branch on the last room's type when
    /// m_roomInfo is null.
    /// </summary>
    static ChannelTypeEnum m_channelType;
    /// <summary>
    /// Reset to None on each room info and set from the leave reason afterwards.
    /// </summary>
    static RoomLeaveType m_roomLeaveType;
    /// <summary>
    /// Rule passed to SendChannelChoose, kept until the room-list reply arrives and then handed to
    /// PanelPvpRoomList; null opens the list with no arguments.
    /// </summary>
    public static string m_gamerule;

    public static bool IsInRoom
    {
        get { return m_roomInfo != null; }
    }

    public static toc_room_info RoomInfo { get { return m_roomInfo; } }
    public static toc_room_info LastRoomInfo { get { return m_lastRoomInfo; } }
    public static ChannelTypeEnum ChannelType
    {
        get { return m_channelType; }
        set { m_channelType = value; }
    }

    public static RoomLeaveType RoomLeaveType
    {
        get { return m_roomLeaveType; }
    }

    public static int ChannelId
    {
        // Outside a room this falls back to the first configured channel of the current type that
        // fits the player's level, or 0 if none matches (see FindChannelByType).
        get { return m_roomInfo == null ? FindChannelByType(m_channelType) : m_roomInfo.channel; }
    }

    public static bool IsGuideStage
    {
        get
        {
            // Needs the stage channel type and a room whose stage is 10000; outside a room it is
            // false.
            return m_channelType == ChannelTypeEnum.stage && m_roomInfo != null && (m_roomInfo.stage == 10000);
        }
    }


    /// <summary>
    /// Pending join request, written by EnterRoom and read later by CheckPassword,
    /// EnterRoomWithPassword and the error retries, because the password panel and prompts call
    /// back after EnterRoom returns. m_joinChannel is -1 for a follow.
    /// </summary>
    static int m_joinChannel;
    static bool m_joinNeedPassword;
    static int m_joinRoomId;
    static long m_followRoleId;
    static bool m_joinIsView;
    static BasePanel m_joinParent;

    /// <summary>
    /// Stores the new room, resets the leave reason and takes the channel type from the config line
    /// of the room's channel; the GetLine result is used without a null check.
    /// </summary>
    static void Toc_room_info(toc_room_info proto)
    {
        m_roomInfo = proto;
        m_lastRoomInfo = proto;
        m_roomLeaveType = RoomLeaveType.None;
        ConfigChannelLine line = ConfigManager.GetConfig<ConfigChannel>().GetLine(m_roomInfo.channel);
        m_channelType = line.Type;
        m_channel = m_roomInfo.channel;

        // Room state above is updated even when the hall is closed; only the panel opening below
        // is skipped.
        if (!UIManager.IsOpen<PanelHall>())
            return;

        // A guide stage room starts the game at once instead of showing a room panel.
        if (IsGuideStage)
        {
            NetLayer.Send(new tos_room_start_game());
            return;
        }

        if (line.Type == ChannelTypeEnum.pvp)
        {
            // Rooms with max_player up to 10 use PanelRoom and larger ones PanelRoom8v8; for
            // example max_player 16 opens PanelRoom8v8. Moving from the other open panel sets
            // m_roomswitch.
            if (m_roomInfo.max_player <= 10)
            {
                if (!UIManager.IsOpen<PanelRoom>())
                {
                    if (UIManager.IsOpen<PanelRoom8v8>())
                        m_roomswitch = true;

                    // While the room is minimized, PanelRoom is not shown, though m_roomswitch may
                    // already be set.
                    if (!UISystem.isMinimizeRoom)
                        UIManager.ShowPanel<PanelRoom>();
                }
            }
            else
            {
                if (!UIManager.IsOpen<PanelRoom8v8>())
                {
                    if (UIManager.IsOpen<PanelRoom>())
                        m_roomswitch = true;

                    UIManager.ShowPanel<PanelRoom8v8>();
                }
            }
        }
        else if (line.Type == ChannelTypeEnum.stage)
        {
            if (!UIManager.IsOpen<PanelPassRoom>())
                UIManager.ShowPanel<PanelPassRoom>();
        }
        else if (line.Type == ChannelTypeEnum.match)
        {
            // matchType is passed along with the room info; it is a static field that starts at 0.
            if (!UIManager.IsOpen<PanelTeam>())
                UIManager.ShowPanel<PanelTeam>(m_roomInfo, matchType);
        }
        else if (line.Type == ChannelTypeEnum.custom)
        {
            if (!UIManager.IsOpen<PanelUserDefRoom>())
                UIManager.ShowPanel<PanelUserDefRoom>();
        }
        else if (line.Type == ChannelTypeEnum.survival)
        {
            if (!UIManager.IsOpen<PanelSurvivalRoom>())
                UIManager.ShowPanel<PanelSurvivalRoom>();
        }
        else if (line.Type == ChannelTypeEnum.stage_survival)
        {
            if (!UIManager.IsOpen<PanelZombieRoom>())
            {
                // Set before ShowPanel so the value is in place when the panel opens.
                PanelZombieRoom.stageId = m_roomInfo.stage;
                UIManager.ShowPanel<PanelZombieRoom>();
            }
        }
        else if (line.Type == ChannelTypeEnum.corpsmatch)
        {
            if (!UIManager.IsOpen<PanelCorpsRoom>())
                UIManager.ShowPanel<PanelCorpsRoom>();
        }
        else if (line.Type == ChannelTypeEnum.defend)
        {
            if (!UIManager.IsOpen<PanelCorpsGuardRoom>())
                UIManager.ShowPanel<PanelCorpsGuardRoom>();
        }
        else if (line.Type == ChannelTypeEnum.corpsmatch_group)
        {
            // Acts only when PanelCorpsEnter is open and PanelCorpsMatchRoom is not. When
            // m_CorpsMatcheftTimes is zero or below, it shows the enter panel again and sends a
            // leave for the room just joined.
            if (!UIManager.IsOpen<PanelCorpsMatchRoom>() && UIManager.IsOpen<PanelCorpsEnter>())
            {
				if (CorpsDataManager.m_CorpsMatcheftTimes>0)
				{
					UIManager.ShowPanel<PanelCorpsMatchRoom>();
				}
				else
				{
					UIManager.ShowPanel<PanelCorpsEnter>();
					NetLayer.Send(new tos_room_leave());
				}
            }
        }
        else if (line.Type == ChannelTypeEnum.worldboss)
        {
            if (!UIManager.IsOpen<PanelWorldBoss>())
                UIManager.ShowPanel<PanelWorldBoss>();
        }
        else if (line.Type == ChannelTypeEnum.boss4newer)
        {
            // boss4newer calls ShowPanel with its argument and does no open check.
            UIManager.ShowPanel<PanelWorldBoss>("boss4newer");
        }
    }

    /// <summary>
    /// Maps the reason string to RoomLeaveType: kicked, finished, force and quit map directly,
    /// timeout maps to Force and also shows a tip, and any other string, null included, becomes
    /// Close.
    /// </summary>
    static void Toc_room_leave_room(toc_room_leave_room data)
    {
        if (data.reason == "kicked")
        {
            m_roomLeaveType = RoomLeaveType.Kicked;
        }
        else if (data.reason == "finished")
        {
            m_roomLeaveType = RoomLeaveType.Finished;
        }
        else if (data.reason == "force")
        {
            m_roomLeaveType = RoomLeaveType.Force;
        }
        else if (data.reason == "timeout")
        {
            m_roomLeaveType = RoomLeaveType.Force;//timeout or force
            UIManager.ShowTipPanel(string.Format("Вас исключили из лобби за бездействие"));
        }
        else if (data.reason == "quit")
        {
            m_roomLeaveType = RoomLeaveType.Quit;
        }
        else
        {
            m_roomLeaveType = RoomLeaveType.Close;
        }
        // Resets the hall background before the room is dropped; m_channelType stays as it was.
        if (UIManager.IsOpen<PanelHall>())
        {
            UIManager.GetPanel<PanelHall>().SetNormalBack();
        }
        m_roomInfo = null;
    }

    /// <summary>
    /// Ends the room on the client with a chosen leave reason and no server message; IsInRoom turns
    /// false just as after a leave message.
    /// </summary>
    public static void SetCustomRoomLeaveType(RoomLeaveType roomLeaveType)
    {
        m_roomLeaveType = roomLeaveType;
        m_roomInfo = null;
    }

    /// <summary>
    /// Ignored while in a fight. Builds the invite text from the inviter, the channel's display
    /// name (or a default) and a rule name, and shows an accept prompt only if this platform may
    /// enter the channel.
    /// </summary>
    static void Toc_room_invite(toc_room_invite data)
    {
        if (WorldManager.singleton.fightEntered)
            return;
        string meg = "";
        string channelName = "";
        ConfigChannelLine channel = ConfigManager.GetConfig<ConfigChannel>().GetLine(data.channel);
        if (channel != null)
        {
            channelName = channel.DisplayName;
        }
        else
        {
            channelName = "Лобби";
        }

        // The rule name comes from the game rule config, else from the invite's own name;
        // stage_survival invites replace it with the mission name of data.stage, whose config line
        // is used without a null check.
        ConfigGameRuleLine rule = ConfigManager.GetConfig<ConfigGameRule>().GetLine(data.rule);
        string ruleName = null;
        if (rule != null)
            ruleName = rule.Mode_Name;
        else if (!string.IsNullOrEmpty(data.name))
            ruleName = data.name;
        if (data.type == ChannelTypeEnum.stage_survival.ToString())
            ruleName = ConfigManager.GetConfig<ConfigStageSurvival>().GetLine(data.stage).MissionName;
        meg = string.Format("{0} приглашает вас в {1}", data.inviter, channelName);
        if (!string.IsNullOrEmpty(ruleName))
            meg = meg + string.Format("[{0}]", ruleName);
        // On a platform the channel does not allow, the tip has no accept callback, so the invite
        // can only be dismissed.
        if (!IsPlatformEnable(data.channel))
        {
            meg += ", но нельзя зайти на другую платформу";
            UIManager.ShowTipPanel(meg, null);
        }
        else
        {
            UIManager.ShowTipPanel(meg, () =>
            {
                // Accepting sends the invite's channel and room directly rather than through
                // JoinRoom, so CheckChannel and the loadout checks do not run.
                NetLayer.Send(new tos_joinroom_accept_invite { channel = data.channel, room = data.room });
            }, null, needCancel: true, parseUrl: true, ok: "Принять", cancel: "Отк.");
        }
    }

    /// <summary>
    /// Picks the panel to show after a battle. In a room it reopens the panel for the channel type,
    /// with the same 10-player split as Toc_room_info. Out of a room it goes by the stored leave
    /// reason and the channel type kept from the last room.
    /// </summary>
    public static void ShowBattleEndPanel()
    {
        if (IsInRoom)
        {
            if (ChannelType == ChannelTypeEnum.pvp)
            {
                if (m_roomInfo.max_player <= 10)
                    UIManager.ShowPanel<PanelRoom>();
                else
                    UIManager.ShowPanel<PanelRoom8v8>();
            }
            else if (ChannelType == ChannelTypeEnum.stage)
                UIManager.ShowPanel<PanelPassRoom>();
            else if (ChannelType == ChannelTypeEnum.custom)
                UIManager.ShowPanel<PanelUserDefRoom>();
            else if (ChannelType == ChannelTypeEnum.match)
                UIManager.ShowPanel<PanelTeam>();
            else if (ChannelType == ChannelTypeEnum.survival)
                UIManager.ShowPanel<PanelSurvivalRoom>();
            else if (ChannelType == ChannelTypeEnum.stage_survival)
                UIManager.ShowPanel<PanelZombieRoom>();
            else if (ChannelType == ChannelTypeEnum.corpsmatch)
                UIManager.ShowPanel<PanelCorpsRoom>();

            else if (ChannelType == ChannelTypeEnum.corpsmatch_group)
                NetLayer.Send(new tos_corpsmatch_score_info());
            else if (ChannelType == ChannelTypeEnum.defend)
                UIManager.ShowPanel<PanelCorpsGuardRoom>();
            else if (ChannelType == ChannelTypeEnum.worldboss)
            {
                // A nonzero IsOpenEvent keeps the player on the world boss panel; zero leaves the
                // room and returns to PanelHallBattle.
                if (PanelWorldBoss.IsOpenEvent() != 0)
                {
                    if (!UIManager.IsOpen<PanelWorldBoss>())
                        UIManager.ShowPanel<PanelWorldBoss>();
                }
                else
                {
                    NetLayer.Send(new tos_room_leave());
                    UIManager.ShowPanel<PanelHallBattle>();
                }
            }
            else if (ChannelType == ChannelTypeEnum.boss4newer)
            {
                // boss4newer rooms are always left after the battle.
                NetLayer.Send(new tos_room_leave());
                UIManager.ShowPanel<PanelHallBattle>();
            }
            else if (ChannelType == ChannelTypeEnum.legionwar)
            {
                //被T出去的情况回到大厅。 其他情况回到军团战地图
                if (m_roomLeaveType == RoomLeaveType.Close)
                {
                    // Leave reason Close requests legion war data and pops PanelLegionMap with a
                    // one-element array holding null; any other reason goes to PanelHallBattle.
                    NetLayer.Send(new tos_legionwar_data());
                    UIManager.PopPanel<PanelLegionMap>(new object[1], isUpHandle: false);
                }
                else
                {
                    UIManager.ShowPanel<PanelHallBattle>();
                }
            }
            else
                UIManager.ShowPanel<PanelHallBattle>();
        }
        else
        {
            //未完成剧情会出现关闭房间问题，这里再次打开剧情房间
            if (RoomLeaveType == RoomLeaveType.Close && ChannelType == ChannelTypeEnum.stage)
            {
                if (IsGuideStage)
                {
                    UIManager.ShowPanel<PanelHallBattle>();
                }
                else
                {
                    UIManager.ShowPanel<PanelLvlPass>();
                }
            }
            else if (RoomLeaveType == RoomLeaveType.Close && ChannelType == ChannelTypeEnum.survival)
            {
                // A survival room left with reason Close returns to the survival room list. The
                // defend branch below ignores the leave reason and opens the corps tab of
                // PanelSocity.
                UIManager.ShowPanel<PanelSurvivalRoomList>();
            }
            else if (ChannelType == ChannelTypeEnum.defend)
            {
                UIManager.ShowPanel<PanelSocity>("corps");
            }
            else if (RoomLeaveType == RoomLeaveType.Close && ChannelType == ChannelTypeEnum.legionwar)
            {
                // Same legion map return as in the in-room branch, here only for leave reason
                // Close.
                NetLayer.Send(new tos_legionwar_data());
                UIManager.PopPanel<PanelLegionMap>(new object[1], isUpHandle: false);
            }
            else
            {
                UIManager.ShowPanel<PanelHallBattle>();
            }
        }


    }

    /// <summary>
    /// True when a listed room counts as being on another platform. That needs both arguments, a
    /// config line for m_channel with PlatDivide set, and the room not being a fighting room under
    /// an entertainment rule. The leader's device must also map to a different plat type than this
    /// client; for example leader "ios" with a pc client gives phone against pc, so the result is
    /// true.
    /// </summary>
    static public bool IsDivideByPlat(ConfigGameRuleLine cfg, p_room_info pRoomInfo)
    {
        if (cfg == null || pRoomInfo == null)
            return false;

        ConfigChannelLine channelCfg = ConfigManager.GetConfig<ConfigChannel>().GetLine(m_channel);

        if (channelCfg == null)
            return false;

        if (!channelCfg.PlatDivide)
            return false;

        if (pRoomInfo.fight && cfg.DivideType == EnumDivideType.entertainment.ToString())
            return false;

        if (getPlatTypeByPlatform(pRoomInfo.leader_device) == getPlatTypeByPlatform(Driver.m_platform.ToString()))
            return false;


        return true;
    }

    /// <summary>
    /// Groups device strings by comparing them with EnumPlatform names: ios and android give phone,
    /// pc and web give pc, and anything else, null included, gives other. Two unknown devices both
    /// map to other and so count as the same group.
    /// </summary>
    public static EnumPlatType getPlatTypeByPlatform(string deviceStr)
    {
        if (deviceStr == EnumPlatform.ios.ToString() || deviceStr == EnumPlatform.android.ToString())
            return EnumPlatType.phone;

        if (deviceStr == EnumPlatform.pc.ToString() || deviceStr == EnumPlatform.web.ToString())
            return EnumPlatType.pc;

        return EnumPlatType.other;
    }

    /// <summary>
    /// Lists the channel types that are not PvP; every other type, including pvp, match,
    /// corpsmatch, corpsmatch_group and legionwar, returns true.
    /// </summary>
    static public bool IsPvp()
    {
        if (ChannelType == ChannelTypeEnum.defend
            || ChannelType == ChannelTypeEnum.stage
            || ChannelType == ChannelTypeEnum.survival
            || ChannelType == ChannelTypeEnum.custom
            || ChannelType == ChannelTypeEnum.worldboss
            || ChannelType == ChannelTypeEnum.stage_survival
            || ChannelType == ChannelTypeEnum.boss4newer
            )
            return false;
        return true;
    }



    /// <summary>
    /// An unknown channel gives false; otherwise the config's ByCenter flag is returned.
    /// </summary>
    static public bool IsCrossServer(int channel)
    {
        ConfigChannelLine lineCfg = ConfigManager.GetConfig<ConfigChannel>().GetLine(channel);
        if (lineCfg == null)
            return false;

        return lineCfg.ByCenter;
    }

    /// <summary>
    /// Searches the channel's EnablePlatforms for Driver.m_platform; an unknown channel or an empty
    /// list gives false.
    /// </summary>
    static public bool IsPlatformEnable(int channel)
    {
        ConfigChannelLine lineCfg = ConfigManager.GetConfig<ConfigChannel>().GetLine(channel);
        if (lineCfg == null)
            return false;
        bool isPlatAllow = false;
        for (int i = 0; i < lineCfg.EnablePlatforms.Length; i++)
        {
            if (Driver.m_platform == lineCfg.EnablePlatforms[i])
            {
                isPlatAllow = true;
                break;
            }
        }
        if (!isPlatAllow)
            return false;
        return true;
    }

    /// <summary>
    /// Picks the room-list subtype from the player level: at or above pvpAdvChooseLv it asks for
    /// "adv", below it for "new". The rule is stored for Toc_player_subtype_room_list, which opens
    /// the list when the reply arrives.
    /// </summary>
    public static void SendChannelChoose(string gamerule = null)
    {
        int level = PlayerSystem.roleData.level;
        m_gamerule = gamerule;
        if (level >= GlobalConfig.serverValue.pvpAdvChooseLv)
        {
            NetLayer.Send(new tos_player_subtype_room_list { subtype = "adv" });
        }
        else
        {
            NetLayer.Send(new tos_player_subtype_room_list { subtype = "new" });
        }
    }

    /// <summary>
    /// Replaces the channel and room list with the reply, then opens PanelPvpRoomList, passing
    /// m_gamerule as a one-element array when it is set.
    /// </summary>
    static void Toc_player_subtype_room_list(toc_player_subtype_room_list data)
    {
        m_channel = data.channel;
        m_roomList = data.list;
        if (m_gamerule == null)
            UIManager.ShowPanel<PanelPvpRoomList>();//打开房间列表
        else
            UIManager.ShowPanel<PanelPvpRoomList>(new string[] { m_gamerule });
    }
    /// <summary>The rooms of the last room list the server sent, of channel m_channel.</summary>
    public static p_room_info[] m_roomList = new p_room_info[0];

    /// <summary>
    /// Updates the same two fields as the subtype reply but opens no panel.
    /// </summary>
    static void Toc_player_room_list(toc_player_room_list data)
    {
        m_channel = data.channel;
        m_roomList = data.list;
    }
    public static List<ConfigJokeModeGroupLine> m_rankmodeSelect = new List<ConfigJokeModeGroupLine>();

    /// <summary>
    /// Reply when a channel is full. With a room list panel open it offers to switch to
    /// data.channel and request that channel's room list; otherwise it only shows a tip.
    /// </summary>
    static void Toc_player_available_channel(toc_player_available_channel data)
    {
        if (UIManager.IsOpen<PanelPvpRoomList>() || UIManager.IsOpen<PanelSurvivalRoomList>())
        {
            string content = "Чат переполнен, выбрать другой?";
            UIManager.ShowTipPanel(content, () =>
            {
                m_channel = data.channel;
                NetLayer.Send(new tos_player_room_list { channel = m_channel });
            }, null, needCancel: true, parseUrl: true, ok: "Перейти", cancel: "Отмена");
        }
        else
        {
            //follow friend in room then server channel over max_player, do other
            TipsManager.Instance.showTips("Канал заполнен, вы не можете отследить или наблюдать.");
        }
    }

    /// <summary>
    /// Room id 0 is rejected. Role id 0 is passed on, so EnterRoomWithPassword takes its join
    /// branch.
    /// </summary>
    public static void JoinRoom(int channel, int roomId, bool needPassword, bool isView = false, string rule = null, BasePanel parent = null)
    {
        if (roomId == 0)
        {
            TipsManager.Instance.showTips("Несуществующее лобби");
            return;
        }
        EnterRoom(channel, needPassword, roomId, 0, isView, rule, parent);
    }

    /// <summary>
    /// Channel -1 makes EnterRoom skip CheckChannel, and room id 0 sends EnterRoomWithPassword down
    /// its follow branch.
    /// </summary>
    public static void FollowRole(long roleId, bool needPassword, bool isView, string rule = null, BasePanel parent = null)
    {
        if (roleId == 0)
        {
            TipsManager.Instance.showTips("Несуществующий персонаж");
            return;
        }
        EnterRoom(-1, needPassword, 0, roleId, isView, rule, parent);
    }


    /// <summary>
    /// Follows only a known friend whose state is in room or in fight; other states and non-friends
    /// only get a tip.
    /// </summary>
    public static void FollowFriend(long roleId, bool needPassword = false, bool isView = false, string rule = null, BasePanel parent = null)
    {
        FriendData info = PlayerFriendData.singleton.GetFriend(roleId);
        if (info == null)
        {
            TipsManager.Instance.showTips("Игрок не ваш друг, его лобби недоступно");
            return;
        }
        if (info.m_state == FRIEND_STATE.INROOM || info.m_state == FRIEND_STATE.INFIGHT)
        {
            FollowRole(roleId, needPassword, isView, rule, parent);
        }
        else
        {
            TipsManager.Instance.showTips("Игрок не в лобби и не в бою, отследить его невозможно");
        }
    }

    /// <summary>
    /// Rejects channel 0, unknown channels (without a tip), match channels, channels outside the
    /// level range and channels this platform can't enter. The level bounds are language-specific
    /// config strings read with int.Parse, which throws on text that is not a number, and the range
    /// is enforced only when Driver.IsNewServer is false.
    /// </summary>
    static bool CheckChannel(int channel)
    {

        if (channel == 0)
        {
            TipsManager.Instance.showTips("Цель не в лобби");
            return false;
        }

        ConfigChannelLine line = ConfigManager.GetConfig<ConfigChannel>().GetLine(channel);
        if (line == null)
        {
            return false;
        }
        //不能follow例如战队联赛
        if (line.Type == ChannelTypeEnum.match)
        {
            TipsManager.Instance.showTips(line.Name + "Нельзя наблюдать/следовать");
            return false;
        }
        string value = Util.GetCfgStrByLang(line.LevelMin);
        int minLevel = int.Parse(value);
        value = Util.GetCfgStrByLang(line.LevelMax);
        int maxLevel = int.Parse(value);
        if(!Driver.IsNewServer())
        {
            if(PlayerSystem.roleData.level < minLevel||
                PlayerSystem.roleData.level > maxLevel)
            {
                // For example, level 5 with bounds 10 to 30 takes the first text, and level 40
                // takes the second.
                string level = PlayerSystem.roleData.level < minLevel ? "Нужно достичь" + line.LevelMin : "Не превышает" + maxLevel;
                TipsManager.Instance.showTips(string.Format("Войти на определенный чат {0} ур", level));
                return false;
            }
        }


        if (!IsPlatformEnable(channel))
        {
            TipsManager.Instance.showTips("Этот чат не поддерж. межсерверные приглашения");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Channel -1 marks a follow and skips CheckChannel. The request is saved in the m_join fields
    /// before any prompt, so the later callbacks read this request.
    /// </summary>
    static void EnterRoom(int channel, bool needPassword, int roomId, long roleId, bool isView, string rule = null, BasePanel parent = null)
    {
        if (channel != -1)
        {
            if (!CheckChannel(channel))
            {
                return;
            }
        }
        m_joinChannel = channel;
        m_joinNeedPassword = needPassword;
        m_joinRoomId = roomId;
        m_followRoleId = roleId;
        m_joinIsView = isView;
        m_joinParent = parent;
        // The join below continues without waiting for either loadout prompt.
        if (!IsHasMainWeapon())
            UIManager.ShowTipPanel("В рюкзаке нет основного оружия, взять?", null, () =>
            {
                UIManager.ShowPanel<PanelDepot>();
            }, false, true, "Давай", "На склад");
        else if (IsWeaponBroken())
            UIManager.ShowTipPanel("В вашем рюкзаке есть сломанное оружие (Стойкость 0), урон этого оружия снижен на 10%, вы хотите его починить?", null, () =>
            {
                UIManager.ShowPanel<PanelDepot>();
            }, false, true, "Давай", "В рюкзак");

        // Only these four rules get an equipment check, which reaches CheckPassword through the
        // prompt's OK or directly; every other rule goes straight to the password step.
        if (rule == "dagger" || rule == "grenade" || rule == "snipe" || rule == "challenge")
            OnReadyJoinRoomBattle(rule, CheckPassword);
        else
            CheckPassword();
    }
    /// <summary>
    /// Reads the m_join fields set by EnterRoom. When a password is needed, it pops PanelPassward
    /// under m_joinParent and gives it EnterRoomWithPassword as the callback; otherwise it sends
    /// with an empty password.
    /// </summary>
    static void CheckPassword()
    {
        if (m_joinNeedPassword)
        {
            UIManager.PopPanel<PanelPassward>(null, isUpHandle: true, parentPanel: m_joinParent).m_callBack = EnterRoomWithPassword;
        }
        else
        {
            EnterRoomWithPassword("");
        }
    }

    static void EnterRoomWithPassword(string password)
    {

        // The room id wins. A nonzero m_joinRoomId sends a join for that channel and room,
        // otherwise a nonzero m_followRoleId sends a follow by role with no channel, and with both
        // zero nothing is sent.
        if (m_joinRoomId != 0)
        {
            tos_joinroom_join data = new tos_joinroom_join();
            data.channel = m_joinChannel;
            data.password = password;
            data.room = m_joinRoomId;
            data.spectator = m_joinIsView;
            // OnErrorJoin handles errors for this send, and OnError handles them for the follow
            // below.
            NetLayer.Send(data, OnErrorJoin);
        }
        else if (m_followRoleId != 0)
        {
            tos_joinroom_follow data = new tos_joinroom_follow();
            data.password = password;
            data.roleid = m_followRoleId;
            data.spectator = m_joinIsView;
            NetLayer.Send(data, OnError);
        }
    }

    /// <summary>
    /// Error 100003 (room full) offers to retry the same follow as a spectator. Other errors
    /// show their tip.
    /// </summary>
    static void OnError(toc_player_err_msg proto)
    {
        if (proto.err_code != 100003)
        {
            TipsManager.Instance.showTips(Util.GetErrMsg(proto.err_code, proto.err_msg));
            return;
        }
        UIManager.ShowTipPanel("Лобби переполнено, хотите стать зрителем?", () =>
        {
            // The retry goes through FollowFriend with isView true, so it only proceeds if the
            // role is still a friend in a room or a fight.
            FollowFriend(m_followRoleId, m_joinNeedPassword, true, null, m_joinParent);
        });


    }

    /// <summary>
    /// On a full room, retries the same join as a spectator. CheckChannel and the loadout prompts
    /// run again. Other errors show their tip.
    /// </summary>
    static void OnErrorJoin(toc_player_err_msg proto)
    {
        if (proto.err_code != 100003)
        {
            TipsManager.Instance.showTips(Util.GetErrMsg(proto.err_code, proto.err_msg));
            return;
        }

        UIManager.ShowTipPanel("Лобби переполнено, хотите стать зрителем?", () =>
        {
            // The retry reuses the stored channel, room and password flag with isView true.
            JoinRoom(m_joinChannel, m_joinRoomId, m_joinNeedPassword, true, null, m_joinParent);
        });

    }
    /// <summary>
    /// True if any bag has a WEAPON1 uid above 0; with no bags it is false.
    /// </summary>
    public static bool IsHasMainWeapon()
    {
        bool has = false;
        foreach (var bag in ItemDataManager.m_bags)
        {
            if (bag.equip_list.WEAPON1 > 0)
            {
                has = true;
                break;
            }
        }
        return has; ;
    }
    /// <summary>
    /// Checks only the first bag's WEAPON1 and WEAPON2 depot items. A missing item does not count;
    /// a durability of exactly 0 does.
    /// </summary>
    public static bool IsWeaponBroken()
    {
        p_item item = ItemDataManager.GetDepotItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON1);
        if (item != null && item.durability == 0)
        {
            return true;
        }
        item = ItemDataManager.GetDepotItemByUid(ItemDataManager.m_bags[0].equip_list.WEAPON2);
        if (item != null && item.durability == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each rule scans every bag's slot for a weapon of one class: snipe needs class 6 in WEAPON1,
    /// grenade class 8 in GRENADE, dagger class 7 in DAGGER and challenge class 5 in WEAPON1. When
    /// one is found callBack runs at once; otherwise a prompt's OK runs callBack and its other
    /// button opens the depot. Any other rule runs nothing, so callBack is not called.
    /// </summary>
    static void OnReadyJoinRoomBattle(string gameRule, Action callBack)
    {
        if (gameRule == "snipe")
        {
            bool isSnipeEquiped = false;
            foreach (var bag in ItemDataManager.m_bags)
            {
                // The as cast turns config lines that are not weapons into null, and those are
                // skipped.
                ConfigItemWeaponLine weaponCfg = ItemDataManager.GetItemByUid(bag.equip_list.WEAPON1) as ConfigItemWeaponLine;
                if (weaponCfg != null && weaponCfg.Class == 6)
                {
                    isSnipeEquiped = true;
                    break;
                }
            }
            if (!isSnipeEquiped)
            {
                UIManager.ShowTipPanel("В вашем рюкзаке нет снайперской винтовки, взять ее?", callBack, () =>
                {
                    UIManager.ShowPanel<PanelDepot>();
                }, false, true, ok: "ОК", cancel: "На склад");
            }
            else
            {
                callBack();
            }
        }
        else if (gameRule == "grenade")
        {
            bool isGrenadeEquiped = false;
            foreach (var bag in ItemDataManager.m_bags)
            {
                ConfigItemWeaponLine weaponCfg = ItemDataManager.GetItemByUid(bag.equip_list.GRENADE) as ConfigItemWeaponLine;
                if (weaponCfg != null && weaponCfg.Class == 8)
                {
                    isGrenadeEquiped = true;
                    break;
                }
            }
            if (!isGrenadeEquiped)
            {
                UIManager.ShowTipPanel("В вашем рюкзаке нет гранаты, взять ее?", callBack, () =>
                {
                    UIManager.ShowPanel<PanelDepot>();
                }, false, true, ok: "ОК", cancel: "На склад");
            }
            else
            {
                callBack();
            }
        }
        else if (gameRule == "dagger")
        {
            bool isDaggerEquiped = false;
            foreach (var bag in ItemDataManager.m_bags)
            {
                ConfigItemWeaponLine weaponCfg = ItemDataManager.GetItemByUid(bag.equip_list.DAGGER) as ConfigItemWeaponLine;
                if (weaponCfg != null && weaponCfg.Class == 7)
                {
                    isDaggerEquiped = true;
                    break;
                }
            }
            if (!isDaggerEquiped)
            {
                UIManager.ShowTipPanel("В вашем рюкзаке нет ножа, взять его?", callBack, () =>
                {
                    UIManager.ShowPanel<PanelDepot>();
                }, false, true, ok: "ОК", cancel: "На склад");
            }
            else
            {
                callBack();
            }
        }
        else if (gameRule == "challenge")
        {
            bool isChallenge = false;
            foreach (var bag in ItemDataManager.m_bags)
            {
                ConfigItemWeaponLine weaponCfg = ItemDataManager.GetItemByUid(bag.equip_list.WEAPON1) as ConfigItemWeaponLine;
                if (weaponCfg != null && weaponCfg.Class == 5)
                {
                    isChallenge = true;
                    break;
                }
            }
            if (!isChallenge)
            {
                UIManager.ShowTipPanel("В этом режиме лучше играть с пулемётами, иначе всё будет плохо", callBack, () =>
                {
                    UIManager.ShowPanel<PanelDepot>();
                }, false, true, ok: "Я смогу", cancel: "На склад");
            }
            else
            {
                callBack();
            }
        }


    }

    /// <summary>
    /// Passed to PanelTeam when a match room opens; nothing in this file assigns it.
    /// </summary>
    public static int matchType = 0;
    /// <summary>
    /// Returns the Id of the first config channel, in m_dataArr order, that this platform can
    /// enter, has the requested type, fits the player's level (not checked on new servers) and,
    /// when subTypes is non-empty, has a SubType listed there. It returns 0 if none matches or
    /// there is no role data. Example: type pvp at level 12 with pvp lines for levels 1 to 10 and
    /// 11 to 30 returns the second line's Id.
    /// </summary>
    public static int FindChannelByType(ChannelTypeEnum type, string[] subTypes = null)
    {
        ConfigChannelLine[] channels = ConfigManager.GetConfig<ConfigChannel>().m_dataArr;
        if (PlayerSystem.roleData == null)
        {
            return 0;
        }
        int plevel = PlayerSystem.roleData.level;
        foreach (ConfigChannelLine line in channels)
        {
            if (!line.IsPlatformEnable())
            {
                continue;
            }
            // Levels are parsed for every platform-enabled line, before the type check.
            string value = Util.GetCfgStrByLang(line.LevelMin);
            int minLevel = int.Parse(value);
            value = Util.GetCfgStrByLang(line.LevelMax);
            int maxLevel = int.Parse(value);
            if (line.Type == type)
            {
                if ((Driver.IsNewServer() || (plevel >= minLevel && plevel <= maxLevel)) &&
                    (subTypes == null || subTypes.Length == 0 || Array.IndexOf(subTypes, line.SubType) != -1))
                {
                    return line.Id;
                }
            }
        }
        return 0;
    }

    public static string m_autoRoomRule = null;
}
/// <summary>
/// A named group of reward items for RewardGroupRender. AddItems appends the item list of each
/// reward id that has a config line and skips unknown ids; repeated calls keep adding.
/// </summary>
public class SurvivalGroupData
{

    public string name;
    public List<ItemInfo> itemList = new List<ItemInfo>();
    public void AddItems(string[] strs)
    {
        for (int i = 0; i < strs.Length; i++)
        {
            ConfigRewardLine cfg = ConfigManager.GetConfig<ConfigReward>().GetLine(strs[i]);
            if (cfg != null)
            {
                itemList.AddRange(cfg.ItemList);
            }
        }
    }

}
/// <summary>
/// Shows one ItemInfo as an icon, a rarity background and a name line; Awake expects "icon" and
/// "name" children and an Image on the object itself.
/// </summary>
public class RewarditemRender : ItemRender
{
    private Image m_icon;
    private Image m_bg;
    private Text m_text;
    public override void Awake()
    {
        m_icon = transform.Find("icon").GetComponent<Image>();
        m_text = transform.Find("name").GetComponent<Text>();
        m_bg = transform.GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        ItemInfo info = data as ItemInfo;
        if (info == null)
        {
            return;
        }
        ConfigItemLine cfg = ItemDataManager.GetItem(info.ID);
        if (cfg != null)
        {
            ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadIcon(info.ID), cfg.SubType);
            m_icon.SetNativeSize();
            ExtendFuncHelper.SetSprite(m_bg, ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(cfg.RareType)), "");
            // Weapon names depend on info.day: below 0 the name alone, 0 the name with a suffix,
            // above 0 the name followed by the remaining time. Other items show the name and
            // count, so a count of 3 gives "Namex3".
            if (cfg is ConfigItemWeaponLine)
            {
                ItemTime time = ItemDataManager.FloatToDayHourMinute(info.day);
                if (info.day < 0)
                {
                    m_text.text = cfg.DispName;
                }
                else if (info.day == 0)
                {
                    if (cfg is ConfigItemWeaponLine)
                    {
                        m_text.text = string.Format("{0} (имен.)", cfg.DispName);
                    }
                    else
                    {
                        m_text.text = cfg.DispName;
                    }
                }
                else
                {
                    m_text.text = string.Format("{0}{1}", cfg.DispName, time.ToString(true));
                }
            }
            else
            {
                m_text.text = string.Format("{0}x{1}", cfg.DispName, info.cnt);
            }
        }
    }
}

/// <summary>
/// Shows one SurvivalGroupData as its name and a looping grid of its items. Awake hides the
/// template "item" and adds a DataGrid to the template's parent, which renders copies of it with
/// RewarditemRender.
/// </summary>
public  class RewardGroupRender : ItemRender
{
    private Text m_difficult;
    private DataGrid m_dataGrid;

    public override void Awake()
    {
        m_difficult = transform.Find("horizontal/difficult").GetComponent<Text>();
        var item = transform.Find("horizontal/scrollView/content/item").gameObject;
        ExtendFuncHelper.TrySetActive(item, false);
        m_dataGrid = item.transform.parent.gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(item, typeof(RewarditemRender));
        m_dataGrid.useLoopItems = true;
    }

    protected override void OnSetData(object data)
    {
        SurvivalGroupData info = data as SurvivalGroupData;
        if (info != null)
        {
            // The item list is copied into a new array each time data is set; data that is not a
            // SurvivalGroupData leaves the previous content in place.
            m_dataGrid.Data = info.itemList.ToArray();
            m_difficult.text = info.name;
        }
    }
}

/// <summary>
/// Writes the data straight into the "GameObject" child's Text; the direct cast requires the data
/// to be a string or null.
/// </summary>
public class RewardRuleRender : ItemRender
{
    Text m_text;

    public override void Awake()
    {
        m_text = transform.Find("GameObject").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        m_text.text = (string)data;
    }
}
