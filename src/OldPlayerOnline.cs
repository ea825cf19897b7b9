using UnityEngine;
using UnityEngine.UI;


public class OldPlayerOnline
{
	private GameObject m_goClock;
	private Text m_clock;
	private int m_restTime;
	private ConfigEventListLine cfg;
	public OldPlayerOnline()
	{
		cfg = ConfigManager.GetConfig<ConfigEventList> ().GetLine (20010);
	}
	public void setClockGo(GameObject go)
	{
		m_goClock = go;
		m_clock = m_goClock.transform.Find ("time/clock").GetComponent <Text>();


		if (cfg!=null) {
			// The cast truncates, so 2.9 days left shows as 2.
			m_restTime = (int)TimeUtil.GetRemainTime (uint.Parse (cfg.TimeEnd)).TotalDays;
			if (m_restTime != -1) {
				m_clock.text = "Остальное" + m_restTime.ToString () + "д.";
			}
		}
	}
	public void Update()
	{
		if (m_restTime>0)
			m_clock.text = "Остальное"+m_restTime.ToString()+"д.";
	}

}    
