/*
 * Three ghost-jump visibility states; Visible is 0 and so the default.
 */
using UnityEngine;

public enum GhostJumpState
{
    Visible,
    Invisible,
    GhostJump,
}
