using UnityEngine;

/// <summary>
/// A touch the battle panel reads, copied from Input's touches (or made by the editor's touch panel),
/// so the same objects can be reused frame after frame.
/// </summary>
public class MyTouch
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public TouchPhase phase;

    public void SetTouch(Touch touch)
    {
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        deltaTime = touch.deltaTime;
        phase = touch.phase;
    }
}
