/// <summary>
/// A serializable data row for one AI action. It holds the action's FSM ID, type, timing and
/// parameters, its effect, animation, surround effect and sounds, the sound radius, and a shake ID.
/// </summary>
[System.Serializable]
public class ConfigAIActionLine
{
    public int ID = 0;                  // 动作FSM的ID
    public string Type;                 // 完成动作的合法类型
    public int[] ClientTime;            // 动作的执行总时间，通过AIState的延时时间自动结束下一个动作
    public float[] Params = null;       // 动作的执行参数

    public string Effect; //效果及挂接点
    public int EffectAttach=0;
    public string Animation;            // 动作所需的动画

    public string AniEffect;            //延时释放的环绕特效

    public string[] ActionSound;        // 动作的声音
    public float ActionSoundRange;      // 声音范围半径
    public int ShakeID = 0;             // 震动效果ID
}
