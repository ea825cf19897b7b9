/*
 * One suit row; AddProps is a string array written "a;b" in cells.
 */
using System;

[Serializable]
public class ConfigAccessorySuitLine
{
    public int Suit;
    public string[] AddProps;
    public string Desc;
    public int Parts;
}
