/*
 * Serializable row of five float auto-aim values: collider size, cooldown, target height, trace
 * time.
 */
using System;

[Serializable]
public class ConfigRoleConstLine
{
    public float autoAimColliderHeight;
    public float autoAimColliderRadius;
    public float autoAimCoolDownTime;
    public float autoAimTargetHeight;
    public float autoAimTraceTime;
}
