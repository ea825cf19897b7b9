/*
 * Serializable row holding an integer ID, plus Name, ItemList and Price kept as text.
 */
using System;
[Serializable]
public class ConfigOneDollarTreasureLine
{
    public int ID;
	public string Name;
	public string ItemList;
	public string Price;
}
