/// <summary>
/// The game's Debug for files that alias Debug to it: logs through Logger, so they follow its switch.
/// </summary>
public static class DebugEx
{
    public static void Log(object message)
    {
        Logger.Log(message == null ? "Null" : message.ToString());
    }

    public static void LogDebug(object message)
    {
        Log(message);
    }

    public static void LogWarning(object message)
    {
        Logger.Warning(message == null ? "Null" : message.ToString());
    }

    public static void LogError(object message)
    {
        Logger.Error(message == null ? "Null" : message.ToString());
    }
}
