/*
 * Runs the room screen for a corps match between two corps, on top of PanelRoomBase. Init caches
 * the header widgets and computes the countdown deadline from the first entry of
 * CorpsDataManager.corpsMatchTimeList. OnShow marks the player ready at once. Update rewrites the
 * countdown every frame. UpdateView fills the two team headers from CorpsDataManager.m_roomdata
 * and the win counts from RoomModel.RoomInfo.round. When the local player holds a seat, the seat's
 * parity decides which corps goes in the left header. The give-up handler picks the name to show
 * in PanelGivingUp from which seats have ready players.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



internal class PanelCorpsRoom : PanelRoomBase
{	
	private Text m_team1name;
	private Text m_team2name;
    private Image m_team1icon;
    private Image m_team2icon;
	private Text m_timeDown;
	private DateTime deadline;
    private Text team1winNum;
    private Text team2winNum;
    private GameObject teamFlag1;
    private GameObject teamFlag2;

	public PanelCorpsRoom() : base()
	{
		SetRoomFunc(new RoomFunc[] { RoomFunc.Viewing , RoomFunc.Chat , RoomFunc.ChangeMode , 
			RoomFunc.DisableMode, RoomFunc.SmallMap, default(RoomFunc)});
		SetPanelPrefabPath("UI/Room/PanelCorpsRoom");
		AddPreLoadRes("UI/Room/PanelCorpsRoom", EResType.UI);
		AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
		AddPreLoadRes("UI/Room/ItemCommonspeak", EResType.UI);
		AddPreLoadRes("UI/Room/ItemRoomspace", EResType.UI);
		AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
		AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
	}

	public override void Init()
	{
		base.Init();
		m_goPopListAnchor = m_tran.Find("poplistanchor").gameObject;
		m_goPopListPanel = m_tran.Find("poplistpanel").gameObject;
		m_team1name = m_tran.Find("pageframe/head/team1Bg/name").GetComponent<Text>();
		m_team2name = m_tran.Find("pageframe/head/team2Bg/name").GetComponent<Text>();
        m_team1icon = m_tran.Find("pageframe/head/team1Bg/flag/icon").GetComponent<Image>();
        m_team2icon = m_tran.Find("pageframe/head/team2Bg/flag/icon").GetComponent<Image>();
        team1winNum = m_tran.Find("pageframe/head/team1Bg/num").GetComponent<Text>();
        team2winNum = m_tran.Find("pageframe/head/team2Bg/num").GetComponent<Text>();
		m_timeDown = m_tran.Find("optionframe/fightstate/fight").GetComponent<Text>();
        teamFlag1 = m_tran.Find("pageframe/head/team1Bg/flag").gameObject;
        teamFlag2 = m_tran.Find("pageframe/head/team2Bg/flag").gameObject;
        CorpsDataManager.TimeData time = CorpsDataManager.corpsMatchTimeList[0];
        // The deadline is today at the first match's end time plus one hour: an end time of 20:30
        // gives 21:30. An end hour of 23 wraps to 0, giving 00:30 on the same day.
        deadline = TimeUtil.GetTodayTime(time.endTime.AddHours(1).Hour, time.endTime.Minute, 0);
        GameObject btn_inviteFri = m_tran.Find("optionframe/btnInviteFriend").gameObject;
        // The invite button is drawn in gray in this room.
        Util.SetGrayShader(btn_inviteFri.GetComponent<Image>());
	}

	public override void InitEvent()
	{

		base.InitEvent();
        UGUIClickHandler.Get(m_tran.Find("optionframe/btnInviteFriend")).onPointerClick += null;
	}

	public override void OnShow()
	{
		base.OnShow();
		// Opening the room sends ready right away and records that choice in UserChooseReady.
		NetLayer.Send(new tos_room_ready() { ready = true});
		UserChooseReady = true;
	}

	public override void OnHide()
	{
		base.OnHide();
		// Hiding the room also hides the give-up pop-up if it is open.
		PanelGivingUp givePanel = UIManager.GetPanel<PanelGivingUp>();
		if(givePanel!=null)
		{
			givePanel.HidePanel();
		}
	}

	public override void OnBack()
	{
		base.OnBack();
		UIManager.ShowPanel<PanelCorpsEnter>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
    public override void Update()
    {
        // Builds the countdown to the deadline. Hours appear only when positive, and minutes and
        // seconds are padded to two digits: 1h 5m 7s shows "1:05:07", and 4m 9s shows "04:09".
        // Days in the span are not shown.
        TimeSpan span = TimeUtil.GetRemainTime((uint)TimeUtil.GetTimeStamp(deadline));
        int hour = span.Hours;
        int min = span.Minutes;
        int sec = span.Seconds;
        string hourString;
        string minString;
        string secString;
        if (hour > 0)
        {
            hourString = hour.ToString() + ":";
        }   
        else
        {
            hourString = ""; 
        }
        if (min < 10)
        {
            minString = "0" + min.ToString() + ":";
        }  
        else
        {
            minString = min.ToString() + ":";
        }
        if (sec < 10)
        {
            secString = "0" + sec.ToString();
        }  
        else
        {
            secString = sec.ToString();
        }
        m_timeDown.text = hourString + minString + secString + " - и бой начнется";
        // Once every part of the span is zero or negative, that is, once the deadline is reached
        // or past, the countdown is replaced by fixed text.
        if (hour <= 0 && min <= 0 && sec <= 0) {
            m_timeDown.text = "Бой начнется через 2 мин.";
        }
        base.Update();
    }

	protected override void UpdateView()
	{
		base.UpdateView();

        toc_room_info info = RoomModel.RoomInfo;

        int win_index = 0;
        int lose_index = 1;

        // For a seated player, the m_roomdata entry at 1 - pos%2 goes in the left header and the
        // entry at pos%2 in the right. Pos 3 puts entry 0 on the left, and pos 2 puts entry 1 on
        // the left. Spectators get entry 1 on the left and entry 0 on the right.
        if (IsPlayer)
        {
            win_index = (1 - m_selfPlay.pos % 2);
            lose_index = m_selfPlay.pos % 2;
            Logger.Log(m_selfPlay.pos + "       len =" + CorpsDataManager.m_roomdata.Length);
        }
        else {
            win_index = 1;
            lose_index = 0;
        }

        m_team1name.text = "";
        m_team2name.text = "";
        // m_roomdata is read at indices 0 and 1, so it must hold at least two entries. A flag
        // shows only when its entry is set.
        ExtendFuncHelper.TrySetActive(teamFlag1, CorpsDataManager.m_roomdata[win_index] != null);
        ExtendFuncHelper.TrySetActive(teamFlag2, CorpsDataManager.m_roomdata[lose_index] != null);
        team1winNum.text = "0";
        team2winNum.text = "0";
        // These two loops only write the round and corps data to the log.
        for (int i = 0; i < info.round.Length; i++)
        {
            Logger.Log("id=" + info.round[i].id + " times =  " + info.round[i].times);
        }
        for (int i = 0; i < CorpsDataManager.m_roomdata.Length; i++)
        {
            if (CorpsDataManager.m_roomdata[i] == null)
            {
                continue;
            }
            Logger.Log("corpsid=" + CorpsDataManager.m_roomdata[i].corpsid + "  corpsname =  " + CorpsDataManager.m_roomdata[i].corpsname);
        }
        if (CorpsDataManager.m_roomdata[win_index] != null)
        {
            m_team1name.text = CorpsDataManager.m_roomdata[win_index].corpsname;
            ExtendFuncHelper.SetSprite(m_team1icon, ResourceManager.LoadSprite("Corps", "biaozhi_" + CorpsDataManager.m_roomdata[win_index].corpsicon));
        }
        if (CorpsDataManager.m_roomdata[lose_index] != null)
        {
            m_team2name.text = CorpsDataManager.m_roomdata[lose_index].corpsname;
            ExtendFuncHelper.SetSprite(m_team2icon, ResourceManager.LoadSprite("Corps", "biaozhi_" + CorpsDataManager.m_roomdata[lose_index].corpsicon));
        }
        // For spectators, each win count is taken from info.round at the same index as its
        // m_roomdata entry. For players, it is matched by corps id against each round's id. Either
        // way the count stays "0" when nothing matches.
        if (!IsPlayer)
        {
            if (CorpsDataManager.m_roomdata[win_index] != null)
            {
                team1winNum.text = (win_index < info.round.Length) ? info.round[win_index].times.ToString() : "0";
            }
            if ( CorpsDataManager.m_roomdata[lose_index] != null)
            {
                team2winNum.text = (lose_index < info.round.Length) ? info.round[lose_index].times.ToString() : "0";
            }
        }
        else
        {
            for (int i = 0; i < info.round.Length;i++ )
            {
                int times = info.round[i].times;
                if (CorpsDataManager.m_roomdata[win_index] != null && CorpsDataManager.m_roomdata[win_index].corpsid == info.round[i].id)
                {
                    team1winNum.text = times.ToString();
                }
                if (CorpsDataManager.m_roomdata[lose_index] != null && CorpsDataManager.m_roomdata[lose_index].corpsid == info.round[i].id)
                {
                    team2winNum.text = times.ToString();
                }
            }
            
        }
		// Only seated players see the change-mode button.
		ExtendFuncHelper.TrySetActive(this.m_btnChangeMode.gameObject, this.IsPlayer);
	}

    /// <summary>
    /// Checks the ready players by seat parity: a ready player on an even seat sets the first flag,
    /// and one on an odd seat sets the second. If any even seat is ready, the left header name is
    /// shown; otherwise the right header name is shown. If no seat is ready, a fixed word is shown
    /// instead.
    /// </summary>
    private void Toc_room_corpsmatch_give_up(toc_room_corpsmatch_give_up data)
    {
        string[] values = new string[1];
        toc_room_info info = RoomModel.RoomInfo;

        bool ishas1 = false;
        bool ishas2 = false;
        for (int i = 0; i < info.players.Length; i++)
        {
            if (info.players[i].ready)
            {
                if (info.players[i].pos % 2 == 1)
                {
                    ishas2 = true;
                }
                else {
                    ishas1 = true;
                }
            }
        }
        if (ishas1)
        {
            values[0] = m_team1name.text;
        }
        else
        {
            values[0] = m_team2name.text;
        }
        if (!ishas1 && !ishas2) {
            values[0] = "Стороны";
        }
        UIManager.PopPanel<PanelGivingUp>(values, true, null ,LayerType.POP);
    }


}
