/*
 * One battle parameter: a text key paired with a float value.
 */
using System;

[Serializable]
public class ConfigBattleParamSettingLine
{
    public string key;
    public float value;
}
