/// <summary>
/// Names of the trigger points a PointTriggerEvent reports (its type is the name as text).
/// </summary>
public enum PointTriggerType
{
    Burst,
    Rescue,
    Dagger_ow,
}
