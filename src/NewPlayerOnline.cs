/*
 * Shows a countdown of days left in a new-player period on a clock label, measured from the role's
 * creation time plus a configured number of days. setClockGo must run before Update, because it
 * finds the Text. Update recomputes the count once per accumulated second and hides the clock once
 * the count is not positive.
 */
using UnityEngine;
using UnityEngine.UI;


public class NewPlayerOnline
{
	private GameObject m_goClock;
	private Text m_clock;
	private int m_restTime;
	private float m_timeClick;
	private ConfigEventListLine cfg;
	public NewPlayerOnline()
	{
		
	}
	public void setClockGo(GameObject go)
	{
		m_goClock = go;
		m_clock = m_goClock.transform.Find ("time/clock").GetComponent <Text>();
		// Adds one to the whole days remaining, so 2.3 days left shows as 3.
		m_restTime = (int)TimeUtil.GetRemainTime((uint)(PlayerSystem.roleData.create_time + ConfigMisc.GetInt("newplayer_lasttime") * 60 * 60 * 24)).TotalDays + 1;

		if (m_restTime != -1) {
			m_clock.text = "Остальное" + m_restTime.ToString () + "д.";
		}
	}
	public void Update()
	{

		if (m_restTime > 0)
		{
			m_timeClick += Time.deltaTime;
			if(m_timeClick>=1.0f)
			{
                m_timeClick = 0;
                var remain = TimeUtil.GetRemainTime((uint)(PlayerSystem.roleData.create_time + ConfigMisc.GetInt("newplayer_lasttime") * 60 * 60 * 24));
                // Once the period has ended the count becomes 0, so the next Update hides the
                // clock.
                m_restTime = remain.TotalSeconds > 0 ? (int)remain.TotalDays + 1 : 0;

				m_clock.text = "Остальное" + m_restTime.ToString () + "д.";

			}

		}
		else
		{
			m_goClock.TrySetActive(false);
		}
	}

}
