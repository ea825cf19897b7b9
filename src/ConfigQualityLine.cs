/*
 * Serializable row of float culling distances for each object kind, plus the int LowBoneWeightDis.
 */
using System;

[Serializable]
public class ConfigQualityLine
{
    public float CullDisBattleEffect;
    public float CullDisBuilding;
    public float CullDisFar;
    public float CullDisPlayer;
    public float CullDisSceneEffect;
    public float CullDisSkyBox;
    public int LowBoneWeightDis;
}
