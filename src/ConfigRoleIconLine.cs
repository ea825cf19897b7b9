/*
 * Serializable data row whose only field is an int ID.
 */
using System;

[Serializable]
public class ConfigRoleIconLine
{
    public int ID;
}
