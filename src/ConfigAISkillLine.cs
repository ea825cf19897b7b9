/*
 * One AI skill row; AlertEulerAngles, a Vector3, is written "x,y,z" in ConfigCell form.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigAISkillLine
{
    public int ID;
    public Vector3 AlertEulerAngles;
    public int AlertHeightType;
    public string AlertType;
    public int ClientTime;
    public int CullingMode;
    public string Effect;
    public int UseLaser;
}
