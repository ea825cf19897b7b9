/*
 * Serializable row holding an ID, a HeroCardType and a ReservedTime, all as integers.
 */
using System;
[Serializable]
public class ConfigPhasedPurchaseLine
{
    public int ID;
	public int HeroCardType;
	public int ReservedTime;
}
