/*
 * Client model for corps features: the Tos methods send requests through NetLayer, and the static
 * MessageHandle methods store the replies on the singleton instance. task_data drives the
 * "CorpsTaskReward" bubble, which UpdateTaskRewardBubble recomputes after mission data, a
 * completed-mission notification or a reward claim arrives. Mission data also recomputes the
 * static voucher totals from the activeness reward config.
 */
using System.Collections.Generic;

class CorpsModel : Singleton<CorpsModel>
{
    public readonly float recruit_broadcast_min_interval = 100;

    public float last_recruit_broadcast_time = 0f;

    public toc_corps_getlotterycounts lottery_data;
    public toc_corps_enter_mall shop_data;
    public toc_corps_mission_data task_data;

    //军团防卫战
    public void TosEnterGuardTask()
    {
        NetLayer.Send(new tos_corps_start_instance { });
    }

	public void TosGetActivenessReward(int code)
	{
        NetLayer.Send(new tos_corps_get_activeness_reward { reward_id=code });
	}

    public void TosGetTaskData()
    {
        NetLayer.Send(new tos_corps_mission_data { });
    }

    //军团商城
    public void TosGetShopData()
    {
        NetLayer.Send(new tos_corps_enter_mall { });
    }

    public void TosUnlockShopItem(int box_id)
    {
        NetLayer.Send(new tos_corps_buymallbox { box_id = box_id });
    }

    public void TosShopBidItem(int box_id, int mall_id, int price)
    {
        NetLayer.Send(new tos_corps_mallbid { box_id = box_id, mall_id = mall_id, bid_price = price });
    }

    //军团抽卡
    public void TosGetLotteryData(bool full=false)
    {
        NetLayer.Send(new tos_corps_getlotterycounts { });
        if (full)
        {
            NetLayer.Send(new tos_corps_openlottery { });
        }
    }

    public void DoLottery()
    {
        NetLayer.Send(new tos_corps_uselottery { });
    }

    public void UnlockLotteryItem(int code)
    {
        NetLayer.Send(new tos_corps_buylotterybox { box_id = code });
    }

    /// <summary>
    /// Sets the bubble to 1 when the player is in a corps and any config line whose Activeness
    /// threshold is reached has an ID missing from rewarded_list, otherwise to 0. Example:
    /// activeness 60 with thresholds 30, 60 and 90, where only the 30 line's ID is rewarded, finds
    /// the 60 line unclaimed and gives 1. BubbleManager is written only when the value changes.
    /// </summary>
    private void UpdateTaskRewardBubble()
    {
        if(task_data==null)
        {
            return;
        }
        int bubbleNum = 0;
        if(CorpsDataManager.IsJoinCorps())
        {
            TDCorpsActivenessReward[] list = ConfigManager.GetConfig<ConfigCorpsActivenessReward>().m_dataArr;
            if (list != null && list.Length > 0)
            {
                for (int i = 0; list != null && i < list.Length; ++i)
                {
                    TDCorpsActivenessReward line = list[i];
                    if (task_data.activeness >= line.Activeness)
                    {
                        bool alreadyGot = false;
                        foreach (int rewardId in task_data.rewarded_list)
                        {
                            if (rewardId == line.ID)
                            {
                                alreadyGot = true;
                                break;
                            }
                        }
                        if (alreadyGot == false)
                        {
                            bubbleNum = 1;
                            break;
                        }
                    }
                }
            }
        }
        if (bubbleNum != BubbleManager.GetBubble("CorpsTaskReward"))
        {
            BubbleManager.SetBubble("CorpsTaskReward", bubbleNum);
        }
    }

    [MessageHandle(SCProtoName.TOC_CORPS_GETLOTTERYCOUNTS)]
    static void Toc_corps_getlotterycounts(toc_corps_getlotterycounts rmo)
    {
        Instance.lottery_data = rmo;
    }

    [MessageHandle(SCProtoName.TOC_CORPS_ENTER_MALL)]
    static void Toc_corps_enter_mall(toc_corps_enter_mall rmo)
    {
        Instance.shop_data = rmo;
    }

    [MessageHandle(SCProtoName.TOC_CORPS_MISSION_DATA)]
    static void Toc_corps_mission_data(toc_corps_mission_data rmo)
    {
        // The reply replaces task_data entirely before the bubble is recomputed from it.
        Instance.task_data = rmo;
        Instance.UpdateTaskRewardBubble();

        // Both totals restart at zero and are rebuilt by summing item 5052 counts across every
        // configured activeness reward.
        corpsVoucher = 0;
        corpsVoucherGet = 0;

        var arr = ConfigManager.GetConfig<ConfigCorpsActivenessReward>().m_dataArr;
        for (int i = 0; i < arr.Length; i++)
        {
            var reward = ConfigManager.GetConfig<ConfigReward>().GetLine(arr[i].Reward);
            if(reward!=null)
            {
                for (int j = 0; j < reward.ItemList.Length; j++)
                {
                    if(reward.ItemList[j].ID==5052)
                    {
                        corpsVoucher += reward.ItemList[j].cnt;
                        if(rmo.mission_list[j].status==2)
                        {
                            corpsVoucherGet += reward.ItemList[j].cnt;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When task_data exists, activeness is updated and the mission with the same id is replaced in
    /// place. A mission reaching status 2 posts a chat line to the corps channel, shows a reward
    /// popup with conf.CorpsCoin only if the finisher name equals the local role name, and
    /// refreshes the bubble.
    /// </summary>
    [MessageHandle(SCProtoName.TOC_CORPS_NOTIFY_MISSION)]
    static void Toc_corps_notify_mission(toc_corps_notify_mission rmo)
    {
        p_corps_mission missionData = rmo.mission;

        //刷新此次收到的数据
        if (Instance.task_data!=null)
        {
            Instance.task_data.activeness = rmo.activeness;
            for (int i = 0; i < Instance.task_data.mission_list.Length; ++i)
            {
                if (Instance.task_data.mission_list[i].id == missionData.id)
                {
                    Instance.task_data.mission_list[i] = missionData;
                    break;
                }
            }
        }

        if (missionData.status == 2)//完成了
        {
            TDCorpsMission conf = ConfigManager.GetConfig<ConfigCorpsMission>().GetLine(missionData.id);
            string msg = "";
            if (missionData.type==1)//个人任务
            {
                msg = string.Format("{0} выполнил “{1}”", missionData.finisher, conf.Desc);
            }
            else//团队任务
            {
                msg = string.Format("Отряд выполнил “{0}”", conf.Desc);
            }
            NetChatData.MockChatMsg(msg, CHAT_CHANNEL.CC_CORPS);
                
            //是自己完成的，弹框
            if (missionData.type==1 && missionData.finisher== PlayerSystem.roleData.name)
            {
                PanelRewardItemTipsWithEffect.DoShow(new ItemInfo[] { new ItemInfo { ID = 5014, cnt = conf.CorpsCoin, day = 0 } });
            }

            Instance.UpdateTaskRewardBubble();
        }
    }

    /// <summary>
    /// Nothing happens before task_data has arrived; otherwise rewarded_list is rebuilt as a new
    /// array, possibly with reward_id appended, and the bubble is recomputed.
    /// </summary>
    [MessageHandle(SCProtoName.TOC_CORPS_GET_ACTIVENESS_REWARD)]
    static void Toc_corps_get_activeness_reward(toc_corps_get_activeness_reward data)
    {
        if (Instance.task_data!=null)
        {
            var forAdd = new List<int>(Instance.task_data.rewarded_list);
            bool dupilicated = true;
            if (forAdd.Count > 0)
            {
                foreach (int rewardId in forAdd)
                {
                    if (rewardId == data.reward_id)
                    {
                        dupilicated = false;
                        break;
                    }
                }
            }
            if (dupilicated)
            {
                forAdd.Add(data.reward_id);
            }
            Instance.task_data.rewarded_list = forAdd.ToArray();

            Instance.UpdateTaskRewardBubble();
        }
    }

    [MessageHandle(SCProtoName.TOC_CORPS_APPLY_ENTER)]
    static void Toc_corps_apply_enter(toc_corps_apply_enter rmo)
    {
        TipsManager.Instance.showTips("Запрос отправлен!");
    }

    /// <summary>
    /// Static totals shared across the model, overwritten on each mission data message.
    /// </summary>
    public static int corpsVoucher;
    public static int corpsVoucherGet;
}
