/// <summary>
/// Body part ids of a player's hit boxes (BasePlayer.GetBodyPartID): BasePlayer.BODY_PART_ID_* and a
/// shadow part, which takes no damage and shields the rest of that player from the same ray.
/// </summary>
public static class BasePlayerBodyPart
{
    public const int BP_SHADOW = 6;

    /// <summary>
    /// The part a hit box stands for, by the words of its name (Bip_Head, Bip_L_Arm, ...); the body
    /// when no word matches.
    /// </summary>
    public static int FromName(string name)
    {
        string lower = string.IsNullOrEmpty(name) ? "" : name.ToLower();
        if (lower.Contains("shadow")) return BP_SHADOW;
        if (lower.Contains("head")) return BasePlayer.BODY_PART_ID_HEAD;
        if (lower.Contains("shield")) return BasePlayer.BODY_PART_ID_SHIELD;
        if (lower.Contains("break")) return BasePlayer.BODY_PART_ID_BREAK;
        if (lower.Contains("arm") || lower.Contains("hand") || lower.Contains("leg") || lower.Contains("foot") || lower.Contains("calf") || lower.Contains("thigh"))
            return BasePlayer.BODY_PART_ID_LIMBS;
        return BasePlayer.BODY_PART_ID_BODY;
    }
}
