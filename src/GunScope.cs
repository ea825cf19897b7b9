using System;
using UnityEngine;

/// <summary>
/// A gun's sight: idle, zooming in, zoomed, zooming out. Zooming narrows the view of the player who
/// looks through the gun (the main player or the first-person watch view) by the gun's ZoomFactor and
/// shows the scope crosshair (its ZoomMode) once zoomed.
/// </summary>
public class GunScope
{
    /// <summary>Seconds a zoom in or out takes.</summary>
    public const float ZOOM_TIME = 0.15f;

    private enum State { Idle, ZoomIn, Zoom, ZoomOut }

    private WeaponGun m_weapon;
    private State m_state = State.Idle;
    private float m_tick;
    private float m_zoomFov = 1f;
    private int m_zoomMode;
    private Action m_onZoomInComplete;
    private Action m_onZoomOutComplete;

    public GunScope(WeaponGun weapon)
    {
        m_weapon = weapon;
        UpdateConfig();
    }

    public bool isIdle { get { return m_state == State.Idle; } }
    public bool isZoomIn { get { return m_state == State.ZoomIn; } }
    public bool isZoom { get { return m_state == State.Zoom; } }
    public bool isZoomInOrOut { get { return m_state == State.ZoomIn || m_state == State.ZoomOut; } }
    public bool isZoomOrOut { get { return m_state != State.Idle; } }

    public void SetCallBack(Action onZoomInComplete, Action onZoomOutComplete)
    {
        m_onZoomInComplete = onZoomInComplete;
        m_onZoomOutComplete = onZoomOutComplete;
    }

    /// <summary>
    /// Reads the zoom of the gun's config: a ZoomFactor above 1 is a magnification, one up to 1 the
    /// share of the normal view kept, 0 no zoom.
    /// </summary>
    public void UpdateConfig()
    {
        ConfigItemWeaponLine wl = m_weapon != null ? m_weapon.weaponConfigLine : null;
        if (wl == null)
        {
            return;
        }
        float factor = wl.ZoomFactor;
        m_zoomFov = factor > 1f ? 1f / factor : (factor > 0f ? factor : 1f);
        m_zoomMode = wl.ZoomMode;
    }

    /// <summary>
    /// Starts zooming in from idle; with tween false the sight is at once zoomed.
    /// </summary>
    public void ZoomIn(bool tween)
    {
        if (m_state != State.Idle)
        {
            return;
        }
        if (!tween)
        {
            ZoomInImmediate();
            return;
        }
        m_state = State.ZoomIn;
        m_tick = 0f;
    }

    public void ZoomOut()
    {
        if (m_state == State.Idle || m_state == State.ZoomOut)
        {
            return;
        }
        // A zoom out cut into a zoom in starts from the view reached so far.
        m_tick = m_state == State.ZoomIn ? Mathf.Max(0f, ZOOM_TIME - m_tick) : 0f;
        m_state = State.ZoomOut;
        ShowScope(false);
    }

    public void ZoomInImmediate()
    {
        m_state = State.Zoom;
        ApplyFov(m_zoomFov);
        ShowScope(true);
        if (m_onZoomInComplete != null)
        {
            m_onZoomInComplete();
        }
    }

    public void ZoomOutImmediate()
    {
        if (m_state == State.Idle)
        {
            return;
        }
        m_state = State.Idle;
        ApplyFov(1f);
        ShowScope(false);
        if (m_onZoomOutComplete != null)
        {
            m_onZoomOutComplete();
        }
    }

    public void Update()
    {
        if (m_state != State.ZoomIn && m_state != State.ZoomOut)
        {
            return;
        }
        m_tick += Time.deltaTime;
        float t = Mathf.Clamp01(m_tick / ZOOM_TIME);
        if (m_state == State.ZoomIn)
        {
            ApplyFov(Mathf.Lerp(1f, m_zoomFov, t));
            if (t >= 1f)
            {
                ZoomInImmediate();
            }
        }
        else
        {
            ApplyFov(Mathf.Lerp(m_zoomFov, 1f, t));
            if (t >= 1f)
            {
                ZoomOutImmediate();
            }
        }
    }

    public void Release()
    {
        if (m_state != State.Idle)
        {
            m_state = State.Idle;
            ApplyFov(1f);
            ShowScope(false);
        }
        m_onZoomInComplete = null;
        m_onZoomOutComplete = null;
        m_weapon = null;
    }

    private void ApplyFov(float factor)
    {
        if (m_weapon == null)
        {
            return;
        }
        if (m_weapon.isMainPlayer && MainPlayer.singleton != null)
        {
            MainPlayer.singleton.SetSceneFov(factor);
            MainPlayer.singleton.SetMainPlayerFov(factor);
        }
        else if (m_weapon.isFPWatchPlayer && FPWatchPlayer.singleton != null)
        {
            FPWatchPlayer.singleton.SetSceneFov(factor);
        }
    }

    private void ShowScope(bool zoomed)
    {
        if (m_weapon != null && m_weapon.isFPV)
        {
            GameDispatcher.Dispatch<int>("game_show_gunscope", zoomed ? m_zoomMode : 0);
        }
    }
}
