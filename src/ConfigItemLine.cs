/*
 * Serializable base item row, extended by the bullet, decoration, other, parts and role rows;
 * CheckTags tests its own Tags against a wanted set.
 */
using System;

[Serializable]
public class ConfigItemLine
{
    public int ID;
    public int AddRule;
    public string Desc;
    public string DispName;
    public string Icon;
    public string Introduction;
    public int RareType;
    public int RoleCamp;
    public string SubType;
    public EnumItemTag[] Tags;
    public string Type;
    public string UseType;

    /// <summary>
    /// True if the item has any of the tags.
    /// </summary>
    public bool CheckTags(EnumItemTag[] tags)
    {
        // A null array on either side counts as no match rather than an error.
        if (Tags == null || tags == null)
            return false;
        for (int i = 0; i < Tags.Length; i++)
        {
            // Example: Tags {A, B} with tags {B} misses on A, finds B and returns true; an empty
            // array on either side falls through to false.
            if (Array.IndexOf(tags, Tags[i]) != -1)
                return true;
        }
        return false;
    }
}
