using UnityEngine;

/// <summary>
/// There are two groups of three members. Each member narrows the one before it: all others, then
/// without the computer, then also without the demonstration role. The camp group repeats the same
/// steps. Values run 0 to 5.
/// </summary>
public enum PlayerType
{
    /// <summary>
    /// All players except the player.
    /// </summary>
    All,
    /// <summary>
    /// All players except the player and the computer.
    /// </summary>
    AllNoAI,
    /// <summary>
    /// All players except the player, the computer and the demonstration role.
    /// </summary>
    AllNoAIButBase,
    /// <summary>
    /// Only players on the same camp with the player.
    /// </summary>
    CampAll,
    /// <summary>
    /// Only players on the same camp with the player, but not include the computer
    /// </summary>
    CampNoAI,
    /// <summary>
    /// Only players on the same camp with the player, but not include the computer and the demonstration role
    /// </summary>
    CampNoAIButBase,
}
