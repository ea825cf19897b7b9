using UnityEngine;

/// <summary>
/// Names of the death animations of a role model: by pose, by the side the killer stands on, by the
/// weapon's DieAniType (1 a plain fall, 2 thrown by a blast) and a head shot.
/// </summary>
public static class AniConst
{
    public const string DIE_CROUCH = "die_crouch";
    public const string DIE_HEAD = "die_head";
    private const string DIE_PREFIX = "die_";
    private const string DIE_BLAST_PREFIX = "die_blast_";
    private const int DIE_ANI_TYPE_BLAST = 2;

    /// <summary>
    /// For models with only the simple set: a crouching death, or a fall away from the killer.
    /// </summary>
    public static string GetSimpleDeadAni(Vector3 forward, Vector3 pos, Vector3 killerPos, bool isStand)
    {
        if (!isStand)
        {
            return DIE_CROUCH;
        }
        return DIE_PREFIX + GetKillerSide(forward, pos, killerPos);
    }

    public static string GetPlayerDeadAni(Vector3 forward, Vector3 pos, Vector3 killerPos, int dieAniType, bool isStand, bool isHeadShot)
    {
        if (!isStand)
        {
            return DIE_CROUCH;
        }
        string side = GetKillerSide(forward, pos, killerPos);
        if (dieAniType == DIE_ANI_TYPE_BLAST)
        {
            return DIE_BLAST_PREFIX + side;
        }
        if (isHeadShot && side == "front")
        {
            return DIE_HEAD;
        }
        return DIE_PREFIX + side;
    }

    /// <summary>
    /// The quarter the killer stands in, seen from the dying player: front, back, left or right. With
    /// no killer (zero position at the player's own place) the shot counts as from the front.
    /// </summary>
    public static string GetKillerSide(Vector3 forward, Vector3 pos, Vector3 killerPos)
    {
        Vector3 toKiller = killerPos - pos;
        toKiller.y = 0;
        forward.y = 0;
        if (toKiller.sqrMagnitude < 0.0001f || forward.sqrMagnitude < 0.0001f)
        {
            return "front";
        }
        float angle = Vector3.Angle(forward, toKiller);
        if (angle <= 45f)
        {
            return "front";
        }
        if (angle >= 135f)
        {
            return "back";
        }
        return Vector3.Cross(forward, toKiller).y > 0 ? "right" : "left";
    }
}
