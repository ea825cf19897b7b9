/// <summary>PanelBattle.watchType while spectating: 0 follows from behind, 1 watches in first person, 2 flies freely.</summary>
public static class WatchType
{
    public const int Watching = 1;
}
