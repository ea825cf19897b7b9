using UnityEngine;

/// <summary>Ground-plane geometry tests for skills.</summary>
public static class MathTool
{
    /// <summary>True when point lies within radius of center on the XZ plane (height is ignored, as in SkillManager.IsInRect).</summary>
    public static bool InCircle(Vector3 point, float radius, Vector3 center)
    {
        float dx = point.x - center.x;
        float dz = point.z - center.z;
        return dx * dx + dz * dz <= radius * radius;
    }
}
