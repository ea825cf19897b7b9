using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mask over the whole UI with a waiting text, from UIManager.ShowMask. It hides itself when its
/// time is up; a progress bar shows while resources load behind it.
/// </summary>
public class PanelMask : BasePanel
{
    private Text m_txtContent;
    private Slider m_progress;
    private Text m_txtProgress;
    private float m_hideTime;

    public PanelMask()
    {
        SetPanelPrefabPath("UI/Common/PanelMask");
        AddPreLoadRes("UI/Common/PanelMask", EResType.UI);
    }

    public override void Init()
    {
        m_txtContent = m_tran.Find("Text").GetComponent<Text>();
        m_progress = m_tran.Find("progress").GetComponent<Slider>();
        m_txtProgress = m_tran.Find("progress/Text").GetComponent<Text>();
    }

    public override void OnShow()
    {
        m_progress.gameObject.TrySetActive(false);
    }

    /// <summary>
    /// time in seconds; infinity keeps the mask until UIManager.HideMask.
    /// </summary>
    public void SetContent(string text, float time)
    {
        m_txtContent.text = text ?? "";
        m_hideTime = float.IsPositiveInfinity(time) ? float.PositiveInfinity : Time.unscaledTime + time;
    }

    public void SetProgress(float progress)
    {
        progress = Mathf.Clamp01(progress);
        m_progress.gameObject.TrySetActive(true);
        m_progress.value = progress;
        m_txtProgress.text = Mathf.RoundToInt(progress * 100f) + "%";
    }

    public override void Update()
    {
        if (Time.unscaledTime >= m_hideTime)
            HidePanel();
    }
}
