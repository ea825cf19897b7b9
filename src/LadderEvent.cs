using UnityEngine;

/// <summary>
/// A ladder's trigger: the local player's controller entering it starts climbing this ladder
/// ("mainplayer_climb"), leaving it stops.
/// </summary>
public class LadderEvent : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (IsMainPlayer(other))
        {
            GameDispatcher.Dispatch<bool, GameObject>("mainplayer_climb", true, gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (IsMainPlayer(other))
        {
            GameDispatcher.Dispatch<bool, GameObject>("mainplayer_climb", false, gameObject);
        }
    }

    private static bool IsMainPlayer(Collider other)
    {
        return other is CharacterController && other.gameObject.IsInLayerMask(GameSetting.LAYER_MASK_MAIN_PLAYER);
    }
}
