/*
 * Data holders describing a hit-back either by distance, speed and direction, or by speed and
 * time.
 */
using UnityEngine;

#region HitBackDistanceInfo
class HitBackDistanceInfo
{
    public float distance;
    public float speed;
    public Vector3 dir;
}
#endregion

#region HitBackSpeedInfo
class HitBackSpeedInfo
{
    public float speed;
    public float time;
}
#endregion
