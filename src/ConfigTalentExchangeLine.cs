/*
 * Serializable row that pairs an integer Talent with a Cost string.
 */
using System;
[Serializable]
public class ConfigTalentExchangeLine
{
    public int Talent;
	public string Cost;
}
