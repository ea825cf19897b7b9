using System;
using UnityEngine;

/// <summary>
/// One step of the new player guide: steps of a Chapter run in GuideId order.
/// </summary>
[Serializable]
public class ConfigGuideLine
{
    public int GuideId;
    public string Chapter;
    public GuideType Type;
    /// <summary>Path of the object the step points at.</summary>
    public string Target;
    /// <summary>Sprite or effect name.</summary>
    public string Body;
    public string Title;
    public string Content;
    public Vector2 AnchorMin;
    public Vector2 AnchorMax;
    public Vector3 Position;
    public GuideCompleteType CompleteType;
    public float MaskAlpha;
    /// <summary>Seconds after which the step completes by itself; 0 for never.</summary>
    public float Time;
}
