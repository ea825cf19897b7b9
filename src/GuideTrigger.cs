/// <summary>
/// While enabled and the main player exists, checks each frame for colliders within one unit of the
/// player. The guide completes when any of them belongs to a hierarchy whose root object is named
/// by Target.
/// </summary>
internal class GuideTrigger : BaseGuide
{
    private const float m_interval = 0f;

    private bool m_enable;

    private float m_nextTime;

    protected override void DoGuide() {
        m_nextTime = UnityEngine.Time.time + m_interval;
        m_enable = true;
    }

    protected override void EndGuide() {
        m_enable = false;
    }

    protected override void Update() {
        if (!m_enable || MainPlayer.singleton == null || MainPlayer.singleton.transform == null) {
            return;
        }
        if (UnityEngine.Time.time < m_nextTime) {
            return;
        }
        m_nextTime += m_interval;
        UnityEngine.Collider[] array = UnityEngine.Physics.OverlapSphere(MainPlayer.singleton.transform.position, 1f);
        for (int i = 0; i < array.Length; i++) {
            // Comparing the root's name means a collider on any child of the named object counts.
            // The first match completes the guide and stops the scan.
            if (array[i].transform.root.name == m_config.Target) {
                CompleteGuide();
                break;
            }
        }
    }
}
