/*
 * Serializable row for ConfigGiftBag: an int ID and an ItemInfo array, GiftList.
 */
using System;

[Serializable]
public class ConfigGiftBagLine
{
    public int ID;
    public ItemInfo[] GiftList;
}
