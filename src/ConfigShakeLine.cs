/*
 * Serializable data row with an int ID and a float IncidenceRadius.
 */
using System;

[Serializable]
public class ConfigShakeLine
{
    public int ID;
    public float IncidenceRadius;
}
