/*
 * Serializable row that pairs an integer Type with a display Name.
 */
using System;
[Serializable]
public class ConfigQuickStartTypeLine
{
    public int 	Type;
	public string 	Name;
}
