/*
 * Serializable row that links a Name and Key to the ToPanel string.
 */
using System;
[Serializable]
public class ConfigVoucherGetWayLine
{
    public int ID;
	public string Name;
	public string Key;
	public string ToPanel;
}
