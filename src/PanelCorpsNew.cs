/*
 * Shows when the next corps season starts, taken from a time stamp in the first parameter,
 * together with a countdown that Update rewrites every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Corps match new season notice; PanelCorpsEnter shows it with the time stamp the season starts at.</summary>
public class PanelCorpsNew : BasePanel
{
    private Text m_txtTime;
    private Text m_txtRemain;
    private uint m_startStamp;

    public PanelCorpsNew()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsNew");
        AddPreLoadRes("UI/Corps/PanelCorpsNew", EResType.UI);
    }

    public override void Init()
    {
        m_txtTime = m_tran.Find("time").GetComponent<Text>();
        m_txtRemain = m_tran.Find("remain").GetComponent<Text>();
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 1)
        {
            // Without a parameter, m_startStamp keeps its value from the last show, and Update
            // goes on counting down to that time.
            return;
        }
        // The parameter arrives as a boxed int. Unboxing it straight to uint would throw
        // InvalidCastException, so it is cast to int first.
        m_startStamp = (uint)(int)m_params[0];
        // The "d.MM HH:mm" format prints the day without a leading zero and the month with one.
        m_txtTime.text = "Новый сезон начнётся " + TimeUtil.GetTime((int)m_startStamp).ToString("d.MM HH:mm");
        Update();
    }

    public override void Update()
    {
        m_txtRemain.text = TimeUtil.GetRemainTimeString(m_startStamp);
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelCorpsEnter>();
    }
}
