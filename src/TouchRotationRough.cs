using UnityEngine;

/// <summary>
/// Turns the aim finger's drag into look rotation move by move, with the player's aim sensitivity
/// (battle parameter "AimSensity"); no smoothing.
/// </summary>
public class TouchRotationRough
{
    public const float DEGREES_PER_SCREEN = 120f;

    private bool m_touching;

    public float PitchAdd { get; private set; }
    public float YawAdd { get; private set; }

    public void TouchBegan()
    {
        m_touching = true;
        PitchAdd = 0f;
        YawAdd = 0f;
    }

    public void TouchMove(MyTouch touch)
    {
        if (!m_touching)
        {
            TouchBegan();
        }
        float sensitivity = GlobalBattleParams.singleton != null ? GlobalBattleParams.singleton.GetBattleParam("AimSensity") : 1f;
        if (sensitivity <= 0f)
        {
            sensitivity = 1f;
        }
        float degreesPerPixel = DEGREES_PER_SCREEN / Mathf.Max(1, Screen.height) * sensitivity;
        PitchAdd = -touch.deltaPosition.y * degreesPerPixel;
        YawAdd = touch.deltaPosition.x * degreesPerPixel;
    }

    public void TouchEnd()
    {
        m_touching = false;
        PitchAdd = 0f;
        YawAdd = 0f;
    }
}
