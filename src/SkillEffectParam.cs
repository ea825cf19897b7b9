using UnityEngine;


/// <summary>
/// Skill cast data: centre position and targets chosen by the server.
/// </summary>
public class SkillEffectParam
{
	//技能释放位置
    public float[] pos; //释放技能中心位置
    public int[] target_ids; //服务器计算的目标列表，技能系统不用再次计算
}
