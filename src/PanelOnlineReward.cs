/*
 * Shows the online-time rewards and a countdown to the next one. PanelOnlineReward requests
 * welfare data when shown. Its UpdateView fills a DataGrid with the online-tagged rewards, scrolls
 * to the first one not yet claimed, and passes the data to an OnlineClock. OnlineClock works out
 * the seconds still needed, records a realtime start point, and on each Update recomputes the
 * remainder and draws it as text or as digit sprites. When the countdown reaches zero, the clock
 * requests fresh data once. The panel hides itself when the clock reports that every online reward
 * has been claimed.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// A countdown display fed by welfare data. SetClockObj must be called first, because Update,
/// UpdateView and SetTime use the children it caches.
/// </summary>
public class OnlineClock
{
	public enum ClockType
	{
		CLK_TEXT = 1,
		CLK_IMAGE,
	}
	
	ClockType m_clkType = ClockType.CLK_TEXT;
	GameObject m_goClock = null;
	Image m_minute1 = null;
	Image m_minute2 = null;
	Image m_second1 = null;
	Image m_second2 = null;
	Image m_hour1 = null;
	Image  m_point = null;
	int m_minute = 0;
	int m_second = 0;
	int m_hour = 0;
	/// <summary>
	/// A start time of -1 means not started: Update returns at once until UpdateView sets the start
	/// point.
	/// </summary>
	float m_starttime = -1;
	/// <summary>
	/// The seconds remaining at m_starttime. Update subtracts the elapsed realtime from it.
	/// </summary>
	int m_resttime = -1;
	Image m_midepoint = null;
	bool m_isHour = false;
	int m_needtime = 0;
	/// <summary>
	/// A one-shot guard for the refresh request when the countdown reaches zero. Only SetClockObj
	/// sets it back to true.
	/// </summary>
	bool m_send = false;
	Text m_txtClock = null;
	GameObject m_bubble = null;
    /// <summary>
    /// Resets every counter and caches the children for the chosen mode. Text mode needs
    /// "time/clock", and image mode needs the seven digit and point images.
    /// </summary>
    public void SetClockObj(GameObject go,ClockType cType)
    {
        m_goClock = go;
        m_isHour = false;
        m_starttime = -1;
        m_resttime = -1;
        m_minute = 0;
        m_second = 0;
        m_hour = 0;
        m_needtime = 0;
        m_clkType = cType;
        if (m_clkType == ClockType.CLK_TEXT)
        {
            m_txtClock = m_goClock.transform.Find("time/clock").GetComponent<Text>();
        }
        else
        {
            m_minute1 = m_goClock.transform.Find("minute1").GetComponent<Image>();
            m_minute2 = m_goClock.transform.Find("minute2").GetComponent<Image>();
            m_second1 = m_goClock.transform.Find("second1").GetComponent<Image>();
            m_second2 = m_goClock.transform.Find("second2").GetComponent<Image>();
            m_hour1 = m_goClock.transform.Find("hour").GetComponent<Image>();
            m_point = m_goClock.transform.Find("point2").GetComponent<Image>();
            m_midepoint = m_goClock.transform.Find("point").GetComponent<Image>();
        }
        Transform tran = m_goClock.transform.Find("bubble_tip");
        // The bubble tip is optional. When it is absent, the zero state simply shows no bubble.
        m_bubble = tran != null ? tran.gameObject : null;
        m_send = true;
    }
	
	public void Update()
	{

        if (m_starttime < 0)
		{
			return;
		}
		// Convert.ToInt32 rounds the float elapsed time to the nearest whole second, so 12.6
		// seconds counts as 13.
		int st = System.Convert.ToInt32(Time.realtimeSinceStartup - m_starttime);
		int rest = m_resttime - st;
        // The request is sent only on a frame where the remainder is exactly 0. m_send limits it
        // to one request per SetClockObj.
        if (rest == 0 && m_send)
        {
            m_send = false;
            // The data request is sent after a one-second delay rather than on the same frame.
            TimerManager.SetTimeOut(1, () =>
                {
                    NetLayer.Send(new tos_player_welfare_data());
                });
        }

		// Once the remainder goes negative, the display stops updating and keeps the last value
		// drawn.
		if (rest < 0)
		{
			return;
		}
        
		// For example, a remainder of 3725 gives 1 hour, 62 - 60 = 2 minutes and 5 seconds.
		m_hour = rest / 3600;
		m_minute = (rest / 60 - m_hour * 60);
		m_second = rest % 60;

        
        SetTime();
		
	}
		
	/// <summary>
	/// Only entries whose config RewardCond is "online" count. Any Complete entry sets the needed
	/// time to 0. Otherwise the first Uncomplete entry supplies its CondParam, and with neither the
	/// value stays -1. Returns false when every online entry is in the Reward state, including the
	/// case where there are none.
	/// </summary>
	public bool UpdateView(p_welfare_data_toc data)
	{
		m_starttime = Time.realtimeSinceStartup;
		int[] state = data.welfare_list;
		bool isFinish = true;
		var cfg_welfare = ConfigManager.GetConfig<ConfigWelfareReward>();
		m_needtime = -1;
		for (int i = 0; i < state.Length; i++)
		{
			// welfare_list index i matches config line id i + 1. Missing lines are skipped.
			ConfigWelfareRewardLine lineData = cfg_welfare.GetLine(i + 1);
            if (lineData == null)
                continue;
            if(lineData.RewardCond!="online")
            {
                continue;
            }
			if (state[i] != (int)PanelSubWelfare.WelfareState.Reward)
			{
				isFinish = false;
			}
			
			switch ((PanelSubWelfare.WelfareState)state[i])
			{
				case PanelSubWelfare.WelfareState.Uncomplete:
					if (m_needtime >= 0)
					{
						// This continue moves on to the next loop entry, so a later Uncomplete
						// entry cannot overwrite an earlier needed time or a 0 set by Complete.
						continue;
					}
					m_needtime = lineData.CondParam;
					break;
				case PanelSubWelfare.WelfareState.Complete:
					m_needtime = 0;
					break;
				default:
					break;
			}

		}

		// Needed time minus the online time so far: a need of 600 with total 900 and last 500
		// gives 600 - 400 = 200 seconds left.
		int rest = data.total_online_time - data.last_online_time;
		rest = m_needtime - rest;
		// A result of zero or below is clamped to 0, including when no reward set a needed time.
		// Text mode then shows the available state.
		if (rest <= 0)
		{
			rest = 0;
		}
		m_resttime = rest;

		m_hour = rest / 3600;
		m_minute = rest / 60 - m_hour * 60;
		m_second = rest % 60;

		SetTime();
		if (isFinish)
		{
			return false;
		}
		return true;
	}

	public void SetTime()
	{
        if(m_hour>0)
        {
            m_isHour = true;
        }
        else
        {
            m_isHour = false;
        }
		if (m_clkType == ClockType.CLK_TEXT)
		{
			string text = "";
			// Hours appear only when above zero and are not padded. Minutes and seconds always
			// have two digits, so 3725 seconds reads "1:02:05" and 125 reads "02:05".
			if (m_hour > 0)
			{
				text += m_hour.ToString();
                text += ":";
			}

			if (m_minute >= 10)
			{
				text += m_minute.ToString();
                text += ":";
			}
			else
			{
				text += "0" + m_minute.ToString();
                text += ":";
			}
			if (m_second >= 10)
			{
				text += m_second.ToString();
			}
			else
			{
				text += "0" + m_second.ToString();
			}

			// The all-zero case replaces the digits with "Доступно" and shows the bubble. Nothing
			// here hides the bubble again.
			if(m_hour==0 && m_minute==0 && m_second==0)
			{
				m_txtClock.text = "Доступно";
				if(m_bubble != null)
					ExtendFuncHelper.TrySetActive(m_bubble, true);
			}
			else
			{
            	m_txtClock.text = text;
			}
		}
		else
		{
            SetTimeUI();
            
			// The hour uses one sprite named after the whole hour value. Minutes and seconds are
			// split into tens and units digits, each with its own sprite.
			ExtendFuncHelper.SetSprite(m_hour1, ResourceManager.LoadSprite("Activity", m_hour.ToString()));
            
			ExtendFuncHelper.SetSprite(m_minute1, ResourceManager.LoadSprite("Activity", (m_minute / 10).ToString()));
            
			ExtendFuncHelper.SetSprite(m_minute2, ResourceManager.LoadSprite("Activity", (m_minute % 10).ToString()));

			ExtendFuncHelper.SetSprite(m_second1, ResourceManager.LoadSprite("Activity", (m_second / 10).ToString()));
            
			ExtendFuncHelper.SetSprite(m_second2, ResourceManager.LoadSprite("Activity", (m_second % 10).ToString()));
		}
	}

    /// <summary>
    /// Moves the minute and second digits when the layout switches between with-hour and
    /// without-hour. m_midepoint's x of 0 marks the without-hour layout, so the 24-unit move
    /// happens once per switch and does not repeat every frame.
    /// </summary>
    void SetTimeUI()
    {
        if (m_isHour)
        {
            ExtendFuncHelper.TrySetActive(m_hour1.gameObject, true);

            ExtendFuncHelper.TrySetActive(m_point.gameObject, true);
            if (m_midepoint.transform.localPosition.x == 0)
            {
                // Subtracting -24 moves each digit 24 units right to make room for the hour digit.
                m_second1.transform.localPosition = m_second1.transform.localPosition - new Vector3(-24, 0, 0);
                m_second2.transform.localPosition = m_second2.transform.localPosition - new Vector3(-24, 0, 0);
                m_minute1.transform.localPosition = m_minute1.transform.localPosition - new Vector3(-24, 0, 0);
                m_minute2.transform.localPosition = m_minute2.transform.localPosition - new Vector3(-24, 0, 0);
                m_midepoint.transform.localPosition = m_midepoint.transform.localPosition - new Vector3(-24, 0, 0);
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_hour1.gameObject, false);

            ExtendFuncHelper.TrySetActive(m_point.gameObject, false);
            if (m_midepoint.transform.localPosition.x != 0)
            {
                // Subtracting 24 moves the digits back left, which returns m_midepoint to x 0.
                m_second1.transform.localPosition = m_second1.transform.localPosition - new Vector3(24, 0, 0);
                m_second2.transform.localPosition = m_second2.transform.localPosition - new Vector3(24, 0, 0);
                m_minute1.transform.localPosition = m_minute1.transform.localPosition - new Vector3(24, 0, 0);
                m_minute2.transform.localPosition = m_minute2.transform.localPosition - new Vector3(24, 0, 0);
                m_midepoint.transform.localPosition = m_midepoint.transform.localPosition - new Vector3(24, 0, 0);
            }
        }
    }
}
/// <summary>
/// The online reward popup panel. It holds the reward grid and the image-mode countdown clock.
/// </summary>
public class PanelOnlineReward : BasePanel
{
    public PanelOnlineReward()
    {
        SetPanelPrefabPath("UI/Hall/PanelOnlineReward");
        AddPreLoadRes("UI/Hall/PanelOnlineReward", EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/Activity", EResType.Atlas);
    }

   DataGrid m_dataGrid = null;

    OnlineClock m_onlineClock = null;

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/itemlist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/itemlist/content/item").gameObject, typeof(PanelSubWelfare.ItemWelfareRender));
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.useClickEvent = false;
        // The grid recycles item renderers, and it neither auto-selects nor reacts to clicks.
        m_dataGrid.useLoopItems = true;

        m_onlineClock = new OnlineClock();
        m_onlineClock.SetClockObj(m_tran.Find("frame/clock").gameObject,OnlineClock.ClockType.CLK_IMAGE);
        }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // The panel only requests data here. Its contents appear once UpdateView receives the
        // welfare data.
        NetLayer.Send(new tos_player_welfare_data());
    }

    public override void OnHide()
    {

    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {

    }

    public override void Update()
    {
		// Drives the countdown every frame. The clock does nothing until UpdateView has started
		// it.
		m_onlineClock.Update();
    }

    public void UpdateView(p_welfare_data_toc data)
    {
        int mfTargetId = -1;
        int[] state = data.welfare_list;
        List<PanelSubWelfare.ItemWelfareInfo> lBoon = new List<PanelSubWelfare.ItemWelfareInfo>();
        ConfigWelfareReward cfg_boon = ConfigManager.GetConfig<ConfigWelfareReward>();

        // state[i] is read at the same index as the config entry, so welfare_list needs at least
        // as many entries as m_dataArr.
        for (int i = 0; i < cfg_boon.m_dataArr.Length; i++)
        {
            var config = cfg_boon.m_dataArr[i];

            if (config.Tag != PanelSubWelfare.WelfareTag.Online)
                continue;
            PanelSubWelfare.ItemWelfareInfo mData = new PanelSubWelfare.ItemWelfareInfo();
            mData.m_config = config;
            mData.m_state = (PanelSubWelfare.WelfareState)state[i];
            lBoon.Add(mData);

            // The first Complete or Uncomplete row in the list becomes the scroll target. If there
            // is none, -1 is passed to ShowItemOnTop.
            if (mfTargetId == -1)
            {
                if (mData.m_state == PanelSubWelfare.WelfareState.Complete||mData.m_state==PanelSubWelfare.WelfareState.Uncomplete)
                {
                    mfTargetId = (lBoon.Count - 1);
                }
               
            }
        }
        m_dataGrid.Data = lBoon.ToArray();

        m_dataGrid.ShowItemOnTop(mfTargetId);
        // The clock returns false when every online reward has been claimed, and the panel then
        // closes itself.
        if (!m_onlineClock.UpdateView(data))
        {
            HidePanel();
        }
    }

    void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    

}
