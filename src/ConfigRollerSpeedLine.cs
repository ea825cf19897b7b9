/*
 * Serializable data row whose only field is an int ID.
 */
using System;

[Serializable]
public class ConfigRollerSpeedLine
{
    public int ID;
}
