using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's log, written to Debug: Log and Warning only while IsShowLog is on, Error always.
/// </summary>
public static class Logger
{
    public static bool IsShowLog = false;

    private static Dictionary<string, float> s_recordTimes = new Dictionary<string, float>();

    public static void Init()
    {
        IsShowLog = GameSetting.DEBUG || Application.isEditor;
        s_recordTimes.Clear();
    }

    public static void Log(string msg, params object[] args)
    {
        if (IsShowLog)
        {
            Debug.Log(Format(msg, args));
        }
    }

    public static void Warning(string msg, params object[] args)
    {
        if (IsShowLog)
        {
            Debug.LogWarning(Format(msg, args));
        }
    }

    public static void Error(string msg, params object[] args)
    {
        Debug.LogError(Format(msg, args));
    }

    /// <summary>
    /// Runs action and logs how long it took, under the method's name.
    /// </summary>
    public static void LogCostTime(Action action)
    {
        float start = Time.realtimeSinceStartup;
        action();
        Log("{0} cost {1:F1} ms", action.Method.Name, (Time.realtimeSinceStartup - start) * 1000f);
    }

    /// <summary>
    /// Starts the clock for key; PrintTime(key) logs the time since.
    /// </summary>
    public static void RecordTime(string key)
    {
        s_recordTimes[key] = Time.realtimeSinceStartup;
    }

    public static void PrintTime(string key, string info)
    {
        float start;
        if (!s_recordTimes.TryGetValue(key, out start))
        {
            Warning("PrintTime: no RecordTime for " + key);
            return;
        }
        s_recordTimes.Remove(key);
        Log("{0} cost {1:F1} ms {2}", key, (Time.realtimeSinceStartup - start) * 1000f, info);
    }

    private static string Format(string msg, object[] args)
    {
        if (args == null || args.Length == 0 || msg == null)
        {
            return msg;
        }
        return string.Format(msg, args);
    }
}
