/*
 * Serializable row that links an ID to a Model name and integer Material and Type values.
 */
using System;
[Serializable]
public class ConfigSceneItemLine
{
    public int ID;
	public string Model;
	public int Material;
	public int Type;
}
