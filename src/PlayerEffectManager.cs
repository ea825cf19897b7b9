using UnityEngine;

/// <summary>
/// Size effects on a player from buffs and rules: body scale and view width, eased over
/// GameSetting's times when asked, the big-head scale and the banding outline.
/// </summary>
public class PlayerEffectManager
{
    private BasePlayer m_player;

    private float m_scale = 1f;
    private float m_scaleFrom = 1f;
    private float m_scaleTo = 1f;
    private float m_scaleTick = -1f;

    private float m_fov;
    private float m_fovFrom;
    private float m_fovTo;
    private float m_fovTick = -1f;

    public float lastScale = 1f;
    public EptFloat lastBigHeadScale = 1f;
    public EptFloat bigHeadScale = 1f;
    public int bandingType;

    public PlayerEffectManager(BasePlayer player)
    {
        m_player = player;
    }

    public float scale
    {
        get { return m_scale; }
    }

    public float fov
    {
        get { return m_fov; }
    }

    /// <summary>
    /// Scales the body to value, at once or eased over PLAYER_SET_SCALE_TIME.
    /// </summary>
    public void SetScale(float value, bool tween)
    {
        if (!tween || GameSetting.PLAYER_SET_SCALE_TIME <= 0f)
        {
            m_scaleTick = -1f;
            ApplyScale(value);
            return;
        }
        m_scaleFrom = m_scale;
        m_scaleTo = value;
        m_scaleTick = 0f;
    }

    /// <summary>
    /// Sets the view width, at once or eased over PLAYER_SET_FOV_TIME.
    /// </summary>
    public void SetFov(float value, bool tween = false)
    {
        if (!tween || GameSetting.PLAYER_SET_FOV_TIME <= 0f || m_fov <= 0f)
        {
            m_fovTick = -1f;
            ApplyFov(value);
            return;
        }
        m_fovFrom = m_fov;
        m_fovTo = value;
        m_fovTick = 0f;
    }

    public void SetBigHead(float value)
    {
        bigHeadScale = value;
        if (m_player != null)
        {
            m_player.SetHeadScale(value);
        }
    }

    /// <summary>
    /// The rule's banding outline (0 none, 1 the skill style, others the plain one).
    /// </summary>
    public void SetBanding(int type)
    {
        bandingType = type;
        if (m_player != null)
        {
            m_player.ShowBanding(type != 0, type);
        }
    }

    public void Update()
    {
        float dt = Time.deltaTime;
        if (m_scaleTick >= 0f)
        {
            m_scaleTick += dt;
            float t = Mathf.Clamp01(m_scaleTick / GameSetting.PLAYER_SET_SCALE_TIME);
            ApplyScale(Mathf.Lerp(m_scaleFrom, m_scaleTo, t));
            if (t >= 1f)
            {
                m_scaleTick = -1f;
            }
        }
        if (m_fovTick >= 0f)
        {
            m_fovTick += dt;
            float t = Mathf.Clamp01(m_fovTick / GameSetting.PLAYER_SET_FOV_TIME);
            ApplyFov(Mathf.Lerp(m_fovFrom, m_fovTo, t));
            if (t >= 1f)
            {
                m_fovTick = -1f;
            }
        }
    }

    public void Release()
    {
        m_scaleTick = -1f;
        m_fovTick = -1f;
        m_player = null;
    }

    private void ApplyScale(float value)
    {
        m_scale = value;
        if (m_player != null)
        {
            m_player.SetScale(value);
        }
    }

    private void ApplyFov(float value)
    {
        m_fov = value;
        if (m_player != null)
        {
            m_player.SetFov(value);
        }
    }
}
