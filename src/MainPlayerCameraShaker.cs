using UnityEngine;

/// <summary>
/// The kick of a held trigger on the first-person camera: while apply is set the bound camera node
/// jolts back by up to the gun's recoil distance each frame; released, it returns at the gun's recoil
/// recover speed.
/// </summary>
public class MainPlayerCameraShaker : MonoBehaviour
{
    /// <summary>Return speed, in metres a second, when the gun sets none.</summary>
    public const float DEFAULT_RECOVER_SPEED = 0.5f;

    public float _RecoilValue;
    public float _RecoilRecoverSpeed;
    public bool apply;

    private Transform m_target;
    private Vector3 m_restPos;
    private float m_offset;

    public void BindMainPalyerCamera(Transform target)
    {
        if (m_target != null)
        {
            m_target.localPosition = m_restPos;
        }
        m_target = target;
        m_offset = 0f;
        if (m_target != null)
        {
            m_restPos = m_target.localPosition;
        }
    }

    void OnDisable()
    {
        apply = false;
        m_offset = 0f;
        if (m_target != null)
        {
            m_target.localPosition = m_restPos;
        }
    }

    void LateUpdate()
    {
        if (m_target == null)
        {
            return;
        }
        if (apply && _RecoilValue > 0f)
        {
            // Each frame of the strafe lands somewhere between half and the whole recoil distance.
            m_offset = _RecoilValue * Random.Range(0.5f, 1f);
        }
        else if (m_offset > 0f)
        {
            float speed = _RecoilRecoverSpeed > 0f ? _RecoilRecoverSpeed : DEFAULT_RECOVER_SPEED;
            m_offset = Mathf.Max(0f, m_offset - speed * Time.deltaTime);
        }
        else
        {
            return;
        }
        m_target.localPosition = m_restPos + new Vector3(0f, 0f, -m_offset);
    }
}
