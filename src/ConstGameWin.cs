/// <summary>Win types of a game rule (ConfigGameRuleLine.WinType) that code tests by name.</summary>
public static class ConstGameWin
{
    public const string PLAYERKILL = "playerkill";
}
