using UnityEngine;

/// <summary>
/// Body control of another player's model: the jump phases between the server's take-off and
/// landing (the top point reached after the rise time, then a landing check every
/// OTHER_PLAYER_JUMP_COMPLETE_CHECK_INTERVAL), the upper body bent to the server's aim pitch, and the
/// head bone's size.
/// </summary>
public class OtherPlayerController : BasePlayerController
{
    /// <summary>Height above the ground within which a falling player counts as landed.</summary>
    public const float LAND_CHECK_DISTANCE = 0.15f;

    protected OtherPlayer m_kPlayer;

    private float m_jumpTick;
    private float m_landCheckTick;

    private float m_curPitch;
    private float m_targetPitch;
    private float m_pitchSpeed;
    private Transform m_transSpine;
    private Quaternion m_spineRest = Quaternion.identity;
    private Transform m_transHead;
    private Vector3 m_headRestScale = Vector3.one;

    public override void BindPlayer(BasePlayer kBP)
    {
        base.BindPlayer(kBP);
        m_kPlayer = kBP as OtherPlayer;
        m_curPitch = 0f;
        m_targetPitch = 0f;
        m_transSpine = m_kPlayer != null ? m_kPlayer.transSpine : null;
        if (m_transSpine != null)
        {
            m_spineRest = Quaternion.Inverse(m_trans.rotation) * m_transSpine.rotation;
        }
        m_transHead = m_kPlayer != null ? m_kPlayer.transBipHead : null;
        if (m_transHead != null)
        {
            m_headRestScale = m_transHead.localScale;
        }
    }

    public override void Release()
    {
        if (m_transHead != null)
        {
            m_transHead.localScale = m_headRestScale;
        }
        m_transSpine = null;
        m_transHead = null;
        m_kPlayer = null;
        base.Release();
    }

    public override void StartJump()
    {
        if (m_kPlayer == null)
        {
            return;
        }
        m_kPlayer.status.jump = true;
        jumpStatus = JUMP_STATUS_UP;
        m_jumpTick = 0f;
        m_landCheckTick = 0f;
    }

    public override void JumpComplete()
    {
        if (jumpStatus == JUMP_STATUS_COMPLETE)
        {
            return;
        }
        jumpStatus = JUMP_STATUS_COMPLETE;
        if (m_kPlayer != null && !m_kPlayer.released)
        {
            m_kPlayer.JumpComplete();
        }
    }

    /// <summary>
    /// The server's pitch is half the aim angle (MainPlayer sends it halved); the body bends by the
    /// whole angle within tweenTime.
    /// </summary>
    public override void SetPitchAngle(float angle, float tweenTime)
    {
        float target = Mathf.DeltaAngle(0f, angle * 2f);
        if (Mathf.Abs(target - m_targetPitch) <= 0.01f)
        {
            return;
        }
        m_targetPitch = target;
        m_pitchSpeed = tweenTime > 0f ? Mathf.Abs(m_targetPitch - m_curPitch) / tweenTime : float.MaxValue;
    }

    public override void SetHeadScale(float scale)
    {
        if (m_transHead != null)
        {
            m_transHead.localScale = m_headRestScale * scale;
        }
    }

    protected override void Update()
    {
        if (m_released || m_kPlayer == null || m_kPlayer.released)
        {
            return;
        }
        UpdateJump();
    }

    protected override void UpdateJump()
    {
        if (jumpStatus == JUMP_STATUS_COMPLETE)
        {
            return;
        }
        float dt = Time.deltaTime;
        m_jumpTick += dt;
        if (jumpStatus == JUMP_STATUS_UP)
        {
            // A rise of PLAYER_JUMP_MAX_HEIGHT under GRAVITY_JUMPUP lasts sqrt(2h/g).
            float riseTime = Mathf.Sqrt(2f * GameSetting.PLAYER_JUMP_MAX_HEIGHT / Mathf.Max(GameSetting.GRAVITY_JUMPUP, 0.01f));
            if (m_jumpTick >= riseTime)
            {
                jumpStatus = JUMP_STATUS_DOWN;
                m_kPlayer.JumpTopPoint();
            }
            return;
        }
        m_landCheckTick += dt;
        if (m_landCheckTick < GameSetting.OTHER_PLAYER_JUMP_COMPLETE_CHECK_INTERVAL)
        {
            return;
        }
        m_landCheckTick = 0f;
        if (IsOnGround())
        {
            JumpComplete();
        }
    }

    void LateUpdate()
    {
        if (m_released || m_transSpine == null)
        {
            return;
        }
        if (m_curPitch != m_targetPitch)
        {
            m_curPitch = Mathf.MoveTowards(m_curPitch, m_targetPitch, m_pitchSpeed * Time.deltaTime);
        }
        m_transSpine.rotation = Quaternion.AngleAxis(m_curPitch, m_trans.right) * (m_trans.rotation * m_spineRest);
    }

    private bool IsOnGround()
    {
        Vector3 ground = SceneManager.GetGroundPoint(m_trans.position + Vector3.up * 0.5f);
        return m_trans.position.y - ground.y <= LAND_CHECK_DISTANCE;
    }
}
