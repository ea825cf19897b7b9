/// <summary>
/// 伤害冒泡类型
/// </summary>
internal class DamageTipsShowType
{
    public const int Damage = 1;        // 伤害
    public const int Cure = 2;          // 治疗
    public const int Damage2 = 3;       // 伤害 -> 判断是否击杀显示血量二
    public const int DamageCure = 4;    // 伤害或治疗 -> 根据血量变化方向而定，显示血量
    public const int DamageCure2 = 5;   // 伤害或治疗 -> 根据血量变化方向而定，显示血量二

    /// <summary>
    /// True only for the two types whose direction follows the health change; plain Damage and Cure
    /// give false.
    /// </summary>
    public static bool IsDamageOrCure(int showType)
    {
        return showType == DamageCure || showType == DamageCure2;
    }

    public static bool IsDamage(int showType)
    {
        return showType == Damage || showType == Damage2;
    }

    public static bool IsCure(int showType)
    {
        return showType == Cure;
    }

    /// <summary>
    /// Returns 1 for Damage2 and DamageCure2, and 3 for every other value, unknown ones included.
    /// </summary>
    public static int GetObjCount(int showType)
    {
        return showType == Damage2 || showType == DamageCure2 ? 1 : 3;
    }
}
