/*
 * Row for one talent level. It records floor and index position, level, Talent and Coin values,
 * and icon and text fields.
 */
using System;
public class ConfigTalentLine
{
    public int ID;
	public string Name;
	public int  Floor;
    public int Index;
    public int Level; 
	public int Talent;
    public int Coin;
    public string Icon;
	public string Content;
    public string LevelDesc;
}
