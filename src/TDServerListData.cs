/*
 * Serializable data row with no logic. IP, Port and PlatformList are not validated.
 */
using System;

[Serializable]
public class TDServerListData
{
    public int ServerId;
    public string ErrorMsg;
    public string IP;
    public int[] PlatformList;
    public int Port;
    public string ServerName;
    public string ShortServerName;
    public int Tag;
}
