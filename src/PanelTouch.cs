using UnityEngine;

/// <summary>
/// The editor's stand-in for a touch screen over the battle panel: the left mouse button is one
/// finger, read as the touches PanelBattle handles on a device.
/// </summary>
public class PanelTouch : BasePanel
{
    MyTouch[] m_none = new MyTouch[0];
    MyTouch[] m_one = new MyTouch[] { new MyTouch() };
    Vector2 m_lastPos;
    float m_lastTime;

    public PanelTouch()
    {
        SetPanelPrefabPath("UI/Battle/PanelTouch");
        AddPreLoadRes("UI/Battle/PanelTouch", EResType.UI);
    }

    /// <summary>
    /// The mouse as finger 0: Began on the press, Moved or Stationary while held, Ended on release;
    /// no touch otherwise. The returned array is reused on the next call.
    /// </summary>
    public MyTouch[] GetTouchs()
    {
        bool down = Input.GetMouseButtonDown(0);
        bool up = Input.GetMouseButtonUp(0);
        if (!down && !up && !Input.GetMouseButton(0))
            return m_none;
        MyTouch touch = m_one[0];
        Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        touch.fingerId = 0;
        touch.position = pos;
        touch.deltaPosition = down ? Vector2.zero : pos - m_lastPos;
        touch.deltaTime = down ? 0f : Time.realtimeSinceStartup - m_lastTime;
        if (down)
            touch.phase = TouchPhase.Began;
        else if (up)
            touch.phase = TouchPhase.Ended;
        else
            touch.phase = touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
        m_lastPos = pos;
        m_lastTime = Time.realtimeSinceStartup;
        return m_one;
    }
}
