/// <summary>
/// Camps of the hide-and-seek mode; SEEK is camp 4, the cat side of HideBehavior.
/// </summary>
public enum ConfigHideCampType
{
    SEEK = 4,
}
