/*
 * One sign-in row: an ID with Icon, Reward and Tip texts.
 */
using System;

[Serializable]
public class ConfigCumulateSignInNewLine
{
    public int ID;
    public string Icon;
    public string Reward;
    public string Tip;
}
