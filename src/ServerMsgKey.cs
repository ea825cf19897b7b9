/**
 * 服务器消息key常量
 */
public class ServerMsgKey {
    /**发射开枪消息key**/
    public static string from = "from";
    /// <summary>
    /// These keys are static strings, not consts, so they can be reassigned at runtime.
    /// </summary>
    public static string id = "id"; //角色id
    public static string firePose = "firePose";
    public static string fireDir = "fireDir";
    public static string zooming = "zooming";

    /**开枪命中物体消息key**/
    public static string arrHitData = "list";
    public static string hitPos = "hitPos";
    public static string rayHitPos = "rayHitPos";
    public static string matType = "matType";
    public static string fromPos = "fromPos";
    public static string distance = "distance";
    public static string targetType = "targetType";
    /// <summary>
    /// These two are numeric codes, not keys: 1 marks a player and 2 a building.
    /// </summary>
    public static int TargetType_Player = 1;
    public static int TargetType_Building = 2;
    public static string notPlayAni = "notPlayAni";
    public static string bodyPart = "bodyPart";
    public static string reloadTime = "reloadTime";
    /// <summary>
    /// The key text is "bomb_holder", with an underscore, unlike the camelCase keys above.
    /// </summary>
    public static string bombHolder = "bomb_holder";
}
