/**角色属性常量定义**/
public class PlayerConst {
    /// <summary>
    /// A const, so its value is built into each place that uses it.
    /// </summary>
    public const int CAMP_FREE = 0; //无阵营
    
    public const int SEX_MALE = 0;
    public const int SEX_FEMALE = 1;
}
