/*
 * Serializable data row holding two ints, Level and ID, and nothing else.
 */
using System;

[Serializable]
public class ConfigFoundationRewardLine
{
    public int Level;
    public int ID;
}
