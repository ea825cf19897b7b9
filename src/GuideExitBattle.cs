/// <summary>
/// Clears the battle-entry flag on start. Then, every half second while a scene manager exists, it
/// completes the guide once the hall panel is open; ending resets GuideManager's tags.
/// </summary>
internal class GuideExitBattle : BaseGuide
{
    private const float m_interval = 0.5f;

    private bool m_enable;

    private float m_nextTime;

    protected override void DoGuide() {
        GuideManager.m_isEnterBattle = false;
        m_nextTime = UnityEngine.Time.time + m_interval;
        m_enable = true;
    }

    protected override void EndGuide() {
        GuideManager.ResetTag();
        m_enable = false;
    }

    protected override void Update() {
        if (!m_enable || SceneManager.singleton == null) {
            return;
        }
        if (UnityEngine.Time.time < m_nextTime) {
            return;
        }
        // Stepping from the previous deadline, not the current time, keeps the checks on a fixed
        // 0.5 s grid.
        m_nextTime += m_interval;
        if (UIManager.IsOpen<PanelHall>()) {
            CompleteGuide();
        }
    }
}
