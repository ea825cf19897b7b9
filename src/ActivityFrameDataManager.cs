/*
 * Keeps a static cache of the player's event records keyed by event id and derives each event's
 * status from its progress, its total and the configured reward count. Toc_player_eventlist merges
 * an incoming list into the cache, starts or stops per-event online timers for events whose config
 * target is "online_time", sets bubble markers and dispatches ACTIVITYFRAME_UPDATE_EVENT. Update
 * has to be called every frame. About once a second it advances those timers and the cached
 * progress, and it asks the server for a refresh once a timer passes the event total. The query
 * methods read the cache and return defaults for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 活动界面事件管理类
/// </summary>
public static class ActivityFrameDataManager
{
    /// <summary>
    /// Status codes returned by getEventSatus; the claimed status is negative so it differs from
    /// both 0 and 1.
    /// </summary>
    public const int EVENT_STATUS_NO_FINISH = 0;		//未完成状态
    public const int EVENT_STATUS_CAN_DRAW = 1;			//可领取状态
    public const int EVENT_STATUS_FINISH_DRAW = -1;		//完成状态
    public const string ACTIVITYFRAME_UPDATE_EVENT = "ACTIVITYFRAME_UPDATE_EVENT";

    public const string EVENTTHEME_PAGETTYPE_EXCHANGE = "Exchange";
    /// <summary>
    /// Holds the latest record per event id; list updates replace records whole, while Update
    /// changes progress on the cached objects directly.
    /// </summary>
    public static Dictionary<int, p_player_event> m_EventDic = new Dictionary<int, p_player_event>();

    //---------------------存储玩家信息相关---------------------
    public static bool oldPlayerInfo_isOld;
    public static bool oldPlayerInfo_isInvite;
    public static bool newPlayerInfo_isNew;

    //在线时间计时相关
    private static Dictionary<int, int> onLineTimeDic = new Dictionary<int, int>();
    /// <summary>
    /// Frame time accumulated since the last one-second tick.
    /// </summary>
    static float timeTick = 0;

    private static int newerlasttime = ConfigMisc.GetInt("newplayer_lasttime");

    public static bool IsNewPlayer()
    {
        // Adds the configured day count, converted to seconds, to the creation time; 7 days adds
        // 604800, and the player counts as new while that moment is still in the future.
        int createtime = PlayerSystem.roleData.create_time + ConfigMisc.GetInt("newplayer_lasttime") * 24 * 60 * 60;//转换成秒相加
        newPlayerInfo_isNew = createtime > TimeUtil.GetNowTimeStamp();
        // Both the time window and the server flag must hold, though newPlayerInfo_isNew is stored
        // even when the flag is off.
        return newPlayerInfo_isNew && GlobalConfig.serverValue.newplayer_acivity_open;
    }

    //数值配置检测
    #region
    public static void ActivityFrameDataManagerTestData()
    {
        // Clears the whole cache, then feeds two sample events through the normal update path.
        m_EventDic = new Dictionary<int, p_player_event>();
        toc_player_eventlist tempVO = new toc_player_eventlist();
        tempVO.list = new p_player_event[0];
        p_player_event tempPlayerEvent;
        tempPlayerEvent = new p_player_event();
        tempPlayerEvent.id = 1001;
        tempPlayerEvent.open = true;
        tempPlayerEvent.progress = 1;
        tempPlayerEvent.reward = 0;
        tempPlayerEvent.total = 1;
        tempVO.list = Util.ArrayConcat(tempVO.list, tempPlayerEvent);
        tempPlayerEvent = new p_player_event();
        tempPlayerEvent.id = 1007;
        tempPlayerEvent.open = true;
        tempPlayerEvent.progress = 1;
        tempPlayerEvent.reward = 0;
        tempPlayerEvent.total = 2;
        tempVO.list = Util.ArrayConcat(tempVO.list, tempPlayerEvent);
        Toc_player_eventlist(tempVO);
    }
    #endregion

    //查询领取礼包奖励
    private static void Toc_player_take_event_reward(toc_player_take_event_reward data)
    {
        ConfigEventListLine configEventList = ConfigManager.GetConfig<ConfigEventList>().GetLine(data.event_id);
        ConfigRewardLine configReward = ConfigManager.GetConfig<ConfigReward>().GetLine(configEventList.Reward);
        PanelRewardItemTipsWithEffect.DoShow(configReward.ItemList, true);
    }
    //是否新类型玩家
    private static void Toc_player_is_oldplayer(toc_player_is_oldplayer data)
    {
        // The server sends these flags as integers, and only 1 counts as true.
        oldPlayerInfo_isOld = data.is_oldplayer == 1;
        oldPlayerInfo_isInvite = data.is_invited == 1;
    }
    //更新
    private static void Toc_player_eventlist(toc_player_eventlist data)
    {
        int tempLen = data.list.Length;
        p_player_event tempEvent;
        int tempStatus;
        
        ConfigEventListLine tempEventListLine;

        bool lastLoop = false;
        for (int i = 0; i < tempLen; i++)
        {
            tempEvent = data.list[i];
            // Status comes from the incoming record before it enters the cache.
            tempStatus = getEventSatus(tempEvent);
            if (m_EventDic.ContainsKey(tempEvent.id)) 
            {
                // A later record with the same id overwrites the earlier one, even within the same
                // list.
                m_EventDic[tempEvent.id] = tempEvent;
            }
            else
            {
                m_EventDic.Add(tempEvent.id, tempEvent);
            }
            tempEventListLine= ConfigManager.GetConfig<ConfigEventList>().GetLine(tempEvent.id);
            if (tempEventListLine!=null && tempEventListLine.Target == "online_time")
            {
                //1.活动没完成，添加，并记录在线时间；2.活动完成，取消记录在线时间
                if (tempStatus == EVENT_STATUS_NO_FINISH && tempEvent.open)
                {
                    if(onLineTimeDic.ContainsKey(tempEventListLine.Id))
                    {
                        onLineTimeDic[tempEventListLine.Id] = tempEvent.progress * 60;
                    }
                    else 
                    {
                        onLineTimeDic.Add(tempEventListLine.Id, tempEvent.progress * 60);
                    }
                    
                }
                else
                {
                    // Events that are claimable, claimed or closed stop counting online time.
                    if (onLineTimeDic.ContainsKey(tempEventListLine.Id))
                    {
                        onLineTimeDic.Remove(tempEventListLine.Id);
                    }
                }
            }
            
            // Only the last element passes true as the third bubble argument; an empty list sets
            // no bubbles but still dispatches the update event.
            if (i == tempLen - 1) 
            {
                lastLoop = true;
            }

            if (tempStatus == EVENT_STATUS_CAN_DRAW)
            {
                // Integer division maps ids 10000 to 19999 to 1, which marks the new-player
                // bubble; ids 8000 to 9999 mark the returning-player bubble.
                if (tempEvent.id / 10000 == 1)
                {
                    BubbleManager.SetBubble("new_playeract", true, true);
                }
                else if ( tempEvent.id > 7999 && tempEvent.id < 10000) 
                {
                    BubbleManager.SetBubble("old_playeract", true, true);
                }
                // Each event's own bubble key is its id as a string, the same key
                // activityThemeHasBubble checks.
                BubbleManager.SetBubble(tempEvent.id + "", isNeedBubble(tempEvent.id), lastLoop);//出现气泡
            }
            else
            {
                BubbleManager.SetBubble(tempEvent.id + "", false, lastLoop);
            }
           

        }
        GameDispatcher.Dispatch(ACTIVITYFRAME_UPDATE_EVENT);
    }
    //判断子活动是否需要出气泡（礼包兑换主活动不需要,子活动不属于兑换主活动的事件id，子活动的礼包奖励为0）
    public static bool isNeedBubble(int eventId)
    {
        // Returns false when the event or its theme has no config, when the theme is an exchange
        // page, or when the theme's EventList lacks this id.
        ConfigEventListLine tempConfigEventListLine = ConfigManager.GetConfig<ConfigEventList>().GetLine(eventId);
        if (tempConfigEventListLine == null)
        {
            return false;
        }

        ConfigEventThemeLine tempConfigEventThemeLine = ConfigManager.GetConfig<ConfigEventTheme>().GetLine(tempConfigEventListLine.ThemeId);

        if (tempConfigEventThemeLine == null)
        {
            return false;
        }

        if (tempConfigEventThemeLine.PageType == EVENTTHEME_PAGETTYPE_EXCHANGE)
        {
            return false;
        }

        if (Array.IndexOf(tempConfigEventThemeLine.EventList, eventId) == -1) {
            return false;
        }


        return true;
    }

    public static p_player_event getEventData(int id)
    {
        if (m_EventDic.ContainsKey(id))
            return m_EventDic[id];
        return null;
    }
    //返回玩法是否完成
    public static int checkEventSatus(int id)
    {
        // Unknown ids report the not-finished status.
        if (m_EventDic.ContainsKey(id)) 
            return getEventSatus(m_EventDic[id]);
        return EVENT_STATUS_NO_FINISH;
    }

    public static bool isEventOpen(int id)
    {
        bool ret = false;
        if (m_EventDic.ContainsKey(id)) 
        {
            ret = m_EventDic[id].open;
        }
        return ret;
    }

    public static bool isHasEvent(int id)
    {
        bool ret = false;
        if (m_EventDic.ContainsKey(id))
        {
            ret = true;
        }
        return ret;
    }

    //检测玩法是否完成，返回状态
    public static int getEventSatus(p_player_event tempEvent)
    {
        // A null record, a closed event or unmet progress all yield 0.
        int status = EVENT_STATUS_NO_FINISH;
        if (tempEvent == null) 
        {
            return status;
        }

        if (tempEvent.open == false)
        {
            return status;
        }

        if (tempEvent.progress >= tempEvent.total)
        {
            ConfigEventListLine configEventList = ConfigManager.GetConfig<ConfigEventList>().GetLine(tempEvent.id);
            // If the event has no config line, a completed event still counts as not finished.
            if (configEventList == null)
                return 0;
            // A RewardTimes of 0 means the event never becomes claimable; with RewardTimes 2, a
            // reward count of 1 is claimable and 2 is claimed.
            if (configEventList.RewardTimes == 0)
            {
                status = EVENT_STATUS_NO_FINISH;
            }
            else if (configEventList.RewardTimes > tempEvent.reward)
            {
                status = EVENT_STATUS_CAN_DRAW;
            }
            else 
            {
                status = EVENT_STATUS_FINISH_DRAW;
            }
        }

        return status;

          
    }

    //判断活动主题是否需要小时气泡
    public static bool activityThemeHasBubble(int themeId) 
    {
        bool hasBubble = false;
        ConfigEventThemeLine tempConfigEventThemeLine = ConfigManager.GetConfig<ConfigEventTheme>().GetLine(themeId);
        // The theme shows a bubble if any of its event ids currently has one, and the search stops
        // at the first hit.
        if (tempConfigEventThemeLine != null && tempConfigEventThemeLine.EventList != null && tempConfigEventThemeLine.EventList.Length > 0)
        {
            for (int j = 0, jlen = tempConfigEventThemeLine.EventList.Length; j < jlen; j++)
            {
                if (BubbleManager.HasBubble(tempConfigEventThemeLine.EventList[j] + ""))
                {
                    hasBubble = true;
                    break;
                }
            }
        }

        return hasBubble;
    }

    public static void Update()
    {
        timeTick += Time.deltaTime;
        // The counter resets to zero and drops the remainder beyond one second, so ticks run
        // slightly slower than real seconds.
        if (timeTick > 1f)//1s
        {
            timeTick = 0;
            int timecountLen = onLineTimeDic.Keys.Count;
            if (timecountLen == 0) 
            {
                return;
            }

            // Keys are copied into an array so that entries can be updated or removed during the
            // loop.
            int[] onlineIds = new int[timecountLen];

            int temptime = 0;
            onLineTimeDic.Keys.CopyTo(onlineIds,0);
            p_player_event tempPlayerEvent;
            for (int i = 0; i < timecountLen; i++)
            {
                temptime = onLineTimeDic[onlineIds[i]] + 1;
                onLineTimeDic[onlineIds[i]] = temptime;
                // Timers whose id is not in the cache keep counting but never update progress or
                // trigger a refresh.
                tempPlayerEvent = getEventData(onlineIds[i]);
                if (tempPlayerEvent != null) 
                {
                    // Progress rises by at most one per tick toward the whole minutes elapsed and
                    // is capped at total; 181 seconds floors to 3, so progress 2 becomes 3.
                    if (tempPlayerEvent.progress < Math.Floor(temptime / 60f))
                    {
                        tempPlayerEvent.progress++;
                        if (tempPlayerEvent.progress > tempPlayerEvent.total) 
                        {
                            tempPlayerEvent.progress = tempPlayerEvent.total;
                        }
                    }

                    // Once the seconds exceed total minutes times 60, which is more than 600 for a
                    // total of 10, a refresh is requested and the timer is dropped; a later event
                    // list can start it again.
                    if (tempPlayerEvent.total * 60 < temptime) 
                    {
                        NetLayer.Send(new tos_player_refresh_online_time());
                        onLineTimeDic.Remove(tempPlayerEvent.id);
                    }
                }
                
            }


        }
    }
}
