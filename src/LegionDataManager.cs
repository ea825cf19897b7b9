/// <summary>Legion war state shown in the hall: whether a legion war reward waits to be taken.</summary>
public static class LegionDataManager
{
    public static bool have_reward;

    /// <summary>The reward has been taken: the hall's legion button loses its bubble.</summary>
    static void Toc_legionwar_get_reward(toc_legionwar_get_reward proto)
    {
        have_reward = false;
        GameDispatcher.Dispatch("legion_bubble_tip");
    }
}
