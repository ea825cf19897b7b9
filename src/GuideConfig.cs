/*
 * Ways a guide step completes, and where a UI effect is placed.
 */
using UnityEngine;

public enum GuideCompleteType
{
    Normal,
    MouseClick,
    MaskMouseClick,
    MouseDown,
    MaskMouseDown,
}

public enum UIEffectShowType
{
    Parent,
    SiblingBefore,
    SiblingAfter,
}
