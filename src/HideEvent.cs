/// <summary>
/// Event-name constants for the hide_forbid_cat and hide_forbid_human events.
/// </summary>
public class HideEvent
{
    public const string HIDE_FORBID_CAT = "hide_forbid_cat";
    public const string HIDE_FORBID_HUMAN = "hide_forbid_human";
}
