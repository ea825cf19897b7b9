using UnityEngine;

/// <summary>
/// UI state shared between the hall and the room panels.
/// </summary>
public static class UISystem
{
    /// <summary>
    /// The player left the room panel for the hall without leaving the room.
    /// </summary>
    public static bool isMinimizeRoom;

    /// <summary>
    /// The parent the room panel was shown under, so a minimised room reopens in the same place.
    /// </summary>
    public static Transform panelRoomParent;

    /// <summary>
    /// The room was left by the idle timer rather than by the player.
    /// </summary>
    public static bool isNormalBack;
}
