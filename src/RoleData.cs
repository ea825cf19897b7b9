/// <summary>
/// The player's own role record, as toc_login_select carries it; fields in wire order.
/// </summary>
public class RoleData
{
    public string name;    // string/角色名称
    public int level;    // int/等级
    public int icon;    // int/头像
    public int exp;    // int/经验
    public int honor;    // int/荣誉
    public int vip_level;    // int/VIP等级
    public int sex;    // int/性别
    public int diamond;    // int/钻石
    public int coin;    // int/金币
    public int medal;    // int/勋章
    public int cash;    // int/现金
    public int power;    // int/体力
    public int stage;    // int/关卡
    public int double_reward_times;    // int/双倍奖励次数
    public int first_pay_time;    // int/首充时间
    public int corps_coin;    // int/战队币
    public int chenghao;    // int/称号
    public int blue_stone;    // int/蓝石
    public int purple_stone;    // int/紫石
    public int white_stone;    // int/白石
    public int eventcoin_002;    // int/活动币
    public int active_coin;    // int/活跃币
    public int last_logout_time;    // int/上次登出时间
    public int honor_joke;    // int/荣誉
    public int create_time;    // int/创建时间
    public int talent;    // int/天赋
    public int treasure;    // int/宝藏
    public uint vip_acc_diamonds;    // uint/VIP累计钻石
}
