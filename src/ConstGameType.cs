/// <summary>Game types of a game rule (ConfigGameRuleLine.GameType) that code tests by name.</summary>
public static class ConstGameType
{
    public const string Spy = "spy";
}
