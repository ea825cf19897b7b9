/// <summary>
/// Shows the UI effect named by Body on the target, at the configured position with its time
/// clamped to at least zero. If the target is missing at start, Update retries every frame;
/// EndGuide destroys the effect.
/// </summary>
internal class GuideUIEffect : BaseGuide
{
	private UIEffect m_uiEffect;

	private UnityEngine.Transform m_tranTarget;

	protected override void DoGuide() {
		m_tranTarget = GetTarget();
		if (m_tranTarget != null) {
			m_uiEffect = UIEffect.ShowEffect(m_tranTarget, m_config.Body, UnityEngine.Mathf.Max(0f, m_config.Time), m_config.Position);
		}
	}

	protected override void EndGuide() {
		if (m_uiEffect != null) {
			m_uiEffect.Destroy();
		}
		m_uiEffect = null;
	}

	protected override void Update() {
		if (m_tranTarget == null) {
			m_tranTarget = GetTarget();
			if (m_tranTarget != null) {
				m_uiEffect = UIEffect.ShowEffect(m_tranTarget, m_config.Body, UnityEngine.Mathf.Max(0f, m_config.Time), m_config.Position);
			}
		}
	}
}
