
/// <summary>
/// Holds the string keys for survival-mode win conditions, kept as constants so the same keys are
/// used everywhere.
/// </summary>
internal class SurvivalWinType
{
    public const string KILLALL = "killall";
    public const string PICKUP = "pickup_box";
    public const string KILLCNT = "killcnt";
    public const string PICKKILL = "pickkill";
    public const string KILLBOSS = "killboss";
    public const string TRANSPORT = "transport";
}
