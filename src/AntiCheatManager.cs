using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cheat checks of the client: impossible moves and hits, tampered values (each kept twice) and a
/// game clock that runs faster than the real one. Reports go to the server as log_misc lines.
/// </summary>
public static class AntiCheatManager
{
    public enum ErrorType
    {
        ErrorPosition = 1,
        ErrorJumpMaxSpeed = 2,
        ErrorJumpStatus = 3,
        ErrorSpeed = 4,
    }

    public enum ECheatType
    {
        SCOUT_SKILL_STATE_EXCEPTION = 48,
        INFRASIGHT_SKILL_STATE_EXCEPTION = 49,
        RISE_SPEED_EXCEPTION = 50,
        WRONG_MOVE = 51,
        HEIGHT_EXCEPTION = 52,
        HIT_COLLIDER_EXCEPTION = 53,
        TIME_SPEED_EXCEPTION = 54,
    }

    public enum AntiCheatBackUpType
    {
        SCOUT_SKILL_STATE,
        INFRASIGHT_SKILL_STATE,
    }

    /// <summary>log_misc type of a cheat report.</summary>
    private const int LOG_TYPE_CHEAT = 100;
    /// <summary>A hit this far (m) from the player it hits came from a collider made bigger than the body.</summary>
    private const float MAX_HIT_DISTANCE = 3f;
    private const float CLOCK_CHECK_INTERVAL = 5f;
    /// <summary>The game clock may run this much faster than the real one before it counts.</summary>
    private const float CLOCK_TOLERANCE = 1.3f;

    /// <summary>An impossible move or hit was seen in this run.</summary>
    public static bool IsCheat;

    private static Dictionary<int, object> m_backup = new Dictionary<int, object>();
    private static HashSet<int> m_reported = new HashSet<int>();
    private static float m_clockGameStart;
    private static DateTime m_clockRealStart;

    public static void Init()
    {
        IsCheat = false;
        m_backup.Clear();
        m_reported.Clear();
        m_clockGameStart = Time.realtimeSinceStartup;
        m_clockRealStart = DateTime.UtcNow;
    }

    public static void Update()
    {
        double real = (DateTime.UtcNow - m_clockRealStart).TotalSeconds;
        if (real < CLOCK_CHECK_INTERVAL)
        {
            return;
        }
        float game = Time.realtimeSinceStartup - m_clockGameStart;
        if (game > real * CLOCK_TOLERANCE)
        {
            ReportError(ECheatType.TIME_SPEED_EXCEPTION, string.Format("{0:F2}/{1:F2}", game, real), true, true);
        }
        m_clockGameStart = Time.realtimeSinceStartup;
        m_clockRealStart = DateTime.UtcNow;
    }

    public static object GetBackupState(int type)
    {
        object value;
        return m_backup.TryGetValue(type, out value) ? value : null;
    }

    public static void SetBackupState(int type, object value)
    {
        m_backup[type] = value;
    }

    /// <summary>
    /// True when the hit point lies too far from the player hit, so the hit is not counted.
    /// </summary>
    public static bool CheatCollider(BasePlayer player, Collider collider, Vector3 point)
    {
        if (player == null || collider == null)
        {
            return false;
        }
        float distance = Vector3.Distance(point, player.position);
        if (distance <= MAX_HIT_DISTANCE)
        {
            return false;
        }
        ReportError(ECheatType.HIT_COLLIDER_EXCEPTION, collider.name + " " + distance.ToString("F2"), true, true);
        return true;
    }

    public static void ReportError(ECheatType type, string msg, bool isCheat = false, bool once = false)
    {
        ReportError((int)type, msg, isCheat, once);
    }

    /// <summary>
    /// Sends a report of check code. isCheat: the move or hit was impossible and marks the player;
    /// once: the code is reported only the first time in this run.
    /// </summary>
    public static void ReportError(int code, string msg, bool isCheat = false, bool once = false)
    {
        if (once && !m_reported.Add(code))
        {
            return;
        }
        if (isCheat)
        {
            IsCheat = true;
        }
        Logger.Warning("AntiCheat {0}: {1}", code, msg);
        if (NetLayer.Connected)
        {
            NetLayer.Send(new tos_player_log_misc { log_typ = LOG_TYPE_CHEAT, log_n1 = code, log_n2 = isCheat ? 1 : 0, log_s1 = Driver.m_platform.ToString(), log_s2 = msg });
        }
    }
}
