// Stand-in for the Bugly crash reporter's agent: it reports nothing anywhere; it only logs that a
// log callback was handed to it (the game gets its logs from Application's callback already).
using System;
using UnityEngine;

public static class BuglyAgent
{
    static Application.LogCallback s_logCallback;

    /// <summary>The handler that the real agent would pass the logs it captures to.</summary>
    public static void RegisterLogCallback(Application.LogCallback handler)
    {
        s_logCallback = handler;
        Console.WriteLine("[Bugly] log callback registered: " + (handler == null ? "none" : handler.Method.Name));
    }
}
