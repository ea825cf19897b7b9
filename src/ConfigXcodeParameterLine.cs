/*
 * Serializable row for ConfigXcodeParameter: a Key string and its Content.
 */
using System;

[Serializable]
public class ConfigXcodeParameterLine
{
    public string Key;
    public string Content;
}
