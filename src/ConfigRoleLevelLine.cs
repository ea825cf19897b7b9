/*
 * Serializable row for ConfigRoleLevel: a Level and the NeedExp for it.
 */
using System;

[Serializable]
public class ConfigRoleLevelLine
{
    public int Level;
    public int NeedExp;
}
