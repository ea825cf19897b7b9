/*
 * Serializable property row with a string ID and Name, used by ConfigPropDef.
 */
using System;

[Serializable]
public class TDPropInfo
{
    public string ID;
    public string Name;
}
