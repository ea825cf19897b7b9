using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The jump button on the left side of the battle screen: a press stands a crouching player up and
/// makes a standing one jump; letting go ends the jump, as the space key does.
/// </summary>
public class SquatAndJump : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (MainPlayer.singleton == null)
        {
            return;
        }
        if (MainPlayer.singleton.status.crouch)
        {
            GameDispatcher.Dispatch("input_stand");
        }
        else
        {
            GameDispatcher.Dispatch("input_jump");
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (MainPlayer.singleton == null)
        {
            return;
        }
        GameDispatcher.Dispatch("input_jump_end");
    }
}
