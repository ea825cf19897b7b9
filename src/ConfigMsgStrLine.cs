/*
 * Serializable row pairing an int ID with a Msg string.
 */
using System;

[Serializable]
public class ConfigMsgStrLine
{
    public string Msg;
    public int ID;
}
