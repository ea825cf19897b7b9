/// <summary>
/// Defines battle UI mode masks as static uint fields. The single-bit flags are shifted from 1u and
/// each marks one group of battle UI elements. Because each flag is a distinct power of two, flags
/// combine with bitwise OR and are tested with AND. The whole-mode presets are stored as plain
/// numbers rather than built from the named flags. Some presets share a value, such as MODE_DOTA
/// and MODE_SURVIVAL, or MODE_ZOMBIE_H and MODE_HIDE_H, so those cannot be told apart by value.
/// </summary>
public class BattleViewMode
{
    //mode属性宏定义
    public static uint MODE_INFO = 1u << 0;                         //战场信息UI
    public static uint MODE_SUBINFO = 1u << 1;                      //战场信息附属UI，场景切换时隐藏
    public static uint MODE_FUNCTION = 1u << 3;                     //直接功能，例如观景窗、扫描、安抚
    public static uint MODE_SKILL = 1u << 4;                        //拥有技能的功能
    public static uint MODE_WEAPON = 1u << 5;                       //装备武功能，例如枪、刀、拳、爆炸物
    public static uint MODE_ACTION = 1u << 6;                       //动作功能
    public static uint MODE_CTRL = 1u << 7;                         //移动、摄像机
    public static uint MODE_SNIPER = 1u << 8;                       //狙击模式
    public static uint MODE_GUIDE_CTRL = 1u << 10;                  //新手引导控制按钮
    public static uint MODE_GUN_ROUTE = 1u << 11;
    public static uint MODE_GUN_ROUTE_TEAM = 1u << 12;
    public static uint MODE_SWITCH_WEAPON = 1u << 13;
    public static uint MODE_TEAM_HERO_INFO = 1u << 14;

    public static uint MODE_NONE = 0u;

    public static uint MODE_GUIDE = 9378u;

    public static uint MODE_DEAD = 8202u;

    public static uint MODE_NORMAL = 8427u;

    public static uint MODE_DOTA = 8426u;

    public static uint MODE_SURVIVAL = 8426u;

    public static uint MODE_ZOMBIE_H = 8431u;

    public static uint MODE_ZOMBIE_Z = 223u;

    public static uint MODE_HERO = 8399u;

    public static uint MODE_KING_OF_GUN = 10474u;

    public static uint MODE_TEAM_KING_OF_GUN = 12522u;

    public static uint MODE_HIDE_O = 207u;

    public static uint MODE_HIDE_H = 8431u;
}
