/*
 * One row of Level and Score with a float Head value.
 */
using System;

[Serializable]
public class ConfigBigHeadLevelLine
{
    public float Head;
    public int Level;
    public int Score;
}
