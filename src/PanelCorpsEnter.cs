/*
 * The entry screen for corps matches, with a battlefield (group) entry and a top-16 card. Init
 * loads the CorpsMatch event config and parses its TimeLimit into today's opening windows, which
 * fill the tip and time labels. OnShow asks the server for the match stage and scores.
 * Toc_corpsmatch_stage stores the week and stage, toggles the fighting image, and shows either a
 * start time or a day countdown. Both clicks require corps membership; the card then opens one of
 * two panels chosen by stage and week.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelCorpsEnter : BasePanel
{

    private Image m_lockImg;
    private Image m_fightingImg;
    private int m_stage;
    private int m_week;
    private GameObject m_topCard;
    private Text m_TimeText;
    private ConfigEventListLine corpsdata;
    DateTime m_curTime = TimeUtil.GetNowTime();
    private TimeData[] timelist;
    private Text timetips;
    private Text time;
    /// <summary>
    /// One opening window, with both ends placed on today's date.
    /// </summary>
    public class TimeData
    {
        public DateTime startTime;
        public DateTime endTime;
    }

    public PanelCorpsEnter()
    {
        this.SetPanelPrefabPath("UI/Corps/PanelCorpsEnter");
        AddPreLoadRes("UI/Corps/PanelCorps", EResType.UI);
        AddPreLoadRes("UI/Corps/PanelCorpsEnter", EResType.UI);

    }

    /// <summary>
    /// TimeLimit holds ';'-separated "start#end" pairs written as HHMM and split with /100 and
    /// %100; e.g. "1930#2030" gives 19:30 to 20:30 today. A non-numeric part makes int.Parse throw,
    /// and a pair without '#' throws an index error. It needs corpsdata, timetips and time already
    /// set, which Init does first.
    /// </summary>
    private void initTime()
    {
        string[] strlist = corpsdata.TimeLimit.Split(';');
        timelist = new TimeData[strlist.Length];
        for (int i = 0; i < strlist.Length; i++)
        {
            timelist[i] = new TimeData();
            timelist[i].startTime = TimeUtil.GetTodayTime(int.Parse(strlist[i].Split('#')[0]) / 100, int.Parse(strlist[i].Split('#')[0]) % 100, 0);
            timelist[i].endTime = TimeUtil.GetTodayTime(int.Parse(strlist[i].Split('#')[1]) / 100, int.Parse(strlist[i].Split('#')[1]) % 100, 0);
        }
        timetips.text = "ежед." + GetTimeStr() + "Открыть";
        if (timelist.Length >=2)
        {
            time.fontSize = 20;
        }
        else
        {
            time.fontSize = 20;
        }
        time.text = GetTimeStr2();
    }





    /// <summary>
    /// Joins windows as "HH:mm~HH:mm" separated by commas, e.g. "12:00~13:00,19:30~20:30";
    /// GetTimeStr2 below builds the same list one window per line.
    /// </summary>
    private string GetTimeStr()
    {
        string timestr = "";
        for (int i = 0; i < timelist.Length; i++)
        {
            if (i != 0)
            {
                timestr += ",";
            }
            timestr += string.Format("{0}~{1}", timelist[i].startTime.ToString("HH:mm"), timelist[i].endTime.ToString("HH:mm"));
        }
        return timestr;
    }

    private string GetTimeStr2()
    {
        string timestr = "";
        for (int i = 0; i < timelist.Length; i++)
        {
            if (i != 0)
            {
                timestr += "\n";
            }
            timestr += string.Format("{0}~{1}", timelist[i].startTime.ToString("HH:mm"), timelist[i].endTime.ToString("HH:mm"));
        }
        return timestr;
    }
    public override void Init()
    {
        this.m_lockImg = this.m_tran.Find("frame_Corps16/lockImg").GetComponent<Image>();
        m_lockImg.gameObject.TrySetActive(false);
        this.m_fightingImg = this.m_tran.Find("frame_Corps16/fightImg").GetComponent<Image>();
        this.m_topCard = this.m_tran.Find("frame_Corps16/user_define").gameObject;
        this.m_TimeText = this.m_tran.Find("frame_Corps16/user_define/Text").GetComponent<Text>();
        // Must be loaded before initTime, which reads its TimeLimit.
        corpsdata = ConfigManager.GetConfig<ConfigEventList>().GetLine((int)EventTypeEnum.CorpsMatch);
        timetips = this.m_tran.Find("frame_battlefield/lvl/tips/tips").GetComponent<Text>();
        time = this.m_tran.Find("frame_battlefield/lvl/Text").GetComponent<Text>();
        initTime();
    }


    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("frame_battlefield/lvl")).onPointerClick += this.OnEnterBattelfield;
        UGUIClickHandler.Get(this.m_tran.Find("frame_Corps16/user_define")).onPointerClick += this.OnEnterMatch16;
    }

    #region Private Method

    /// <summary>
    /// Shows the fighting image when the argument is false; m_lockImg is not touched here.
    /// </summary>
    private void ShowLockIcon(bool isLock)
    {
        m_fightingImg.gameObject.TrySetActive(!isLock);
    }

    private void OnEnterBattelfield(GameObject target, PointerEventData eventData)
    {

        if (!CorpsDataManager.IsJoinCorps())
        {
            TipsManager.Instance.showTips("Вы еще не в отряде!");
            UIManager.ShowPanel<PanelCorpsList>();
            return;
        }

        // If no attempts remain for the group stage, no room request is sent.
        if (CorpsDataManager.m_CorpsMatcheftTimes <= 0)
        {
            TipsManager.Instance.showTips("Попытки участия в турнире исчерпаны");
            return;
        }

        tos_joinroom_create toj = new tos_joinroom_create();
        toj.channel = RoomModel.FindChannelByType(ChannelTypeEnum.corpsmatch_group);
        // Stage 0 is sent for the battlefield entry whatever m_stage holds.
        toj.stage = 0;
        NetLayer.Send(toj);
    }


    private void OnEnterMatch16(GameObject target, PointerEventData eventData)
    {
        if (!CorpsDataManager.IsJoinCorps())
        {
            TipsManager.Instance.showTips("Вы еще не в отряде!");
            UIManager.ShowPanel<PanelCorpsList>();
            return;
        }
        // In stage 1, week 7 opens the last-match panel; other weeks open PanelCorpsNew with the
        // timestamp one hour after the first window ends. Any other stage opens the last-match
        // panel.
        if (m_stage == 1)
        {
            if (CorpsDataManager.m_matchWeek == 7)
            {
                UIManager.ShowPanel<PanelCorpsLastMatch>();
                return;
            }

            UIManager.ShowPanel<PanelCorpsNew>(new object[] { TimeUtil.GetTimeStamp(timelist[0].endTime.AddHours(1)) });
        }
        else
        {
            UIManager.ShowPanel<PanelCorpsLastMatch>();
        }
    }

    /// <summary>
    /// Day count shown on the card: week 7 gives 2, any other week gives 9 minus the week; e.g.
    /// week 3 shows "6 д.".
    /// </summary>
    private void showStartTime()
    {
        DateTime dt1 = TimeUtil.GetNowTime();
        int week = CorpsDataManager.m_matchWeek;

        int day = 0;
        if (week == 7)
        {
            day = 2;
        }
        else
        {
            day = 9 - week;
        }

        m_TimeText.text = day + " д.";
    }

    #endregion

    #region Unity
    public override void OnShow()
    {
        // Sent on every show; Toc_corpsmatch_stage works from the stage data and fills the card.
        NetLayer.Send(new tos_corpsmatch_stage());
        NetLayer.Send(new tos_corpsmatch_score_info());
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        // Back leads to PanelHallBattle rather than a generic previous panel.
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void Update()
    {

    }

    public override void OnDestroy()
    {
    }

    #endregion


    private void Toc_corpsmatch_stage(toc_corpsmatch_stage data)
    {
        m_week = data.week;
        m_stage = data.stage;

        // Any stage other than 1 hides the fighting image.
        ShowLockIcon(m_stage != 1);

        if (m_stage == 1)
        {
            NetLayer.Send(new tos_corpsmatch_top16());
            // Uses the second window, so the config needs at least two; e.g. a window ending at
            // 20:30 shows 21:30.
            m_TimeText.text = string.Format("{0}начнется",timelist[1].endTime.AddHours(1).ToString("HH:mm"));
        }
        else
        {
            showStartTime();
        }
    }
}
