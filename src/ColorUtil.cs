/*
 * Maps each ColorEnum to a fixed opaque Color32 and each item rarity number to a colour. A rarity
 * first passes through RareIndex, which turns out-of-range numbers into 0, and then indexes two
 * parallel tables, one of sprite colour words and one of enum values, so the two lookups always
 * agree.
 */
using UnityEngine;

/// <summary>
/// Named UI colours and the colour of each item rarity (1 ordinary, 2 excellent, 3 elite,
/// 4 legendary, 5 hero; anything else counts as ordinary).
/// </summary>
public static class ColorUtil
{
    public enum ColorEnum
    {
        White,
        Green,
        DrakGreen,
        Blue,
        Purple,
        Orange,
        Gray,
    }

    /// <summary>
    /// Both tables are indexed by rarity; slots 0 and 1 hold the same entry, so any out-of-range
    /// rarity looks ordinary.
    /// </summary>
    private static readonly string[] RARE_COLOR_NAMES = { "white", "white", "green", "blue", "purple", "orange" };
    private static readonly ColorEnum[] RARE_COLORS = { ColorEnum.White, ColorEnum.White, ColorEnum.Green, ColorEnum.Blue, ColorEnum.Purple, ColorEnum.Orange };

    public static Color32 GetColor(ColorEnum color)
    {
        switch (color)
        {
            case ColorEnum.Green: return new Color32(0x5c, 0xe6, 0x3c, 0xff);
            case ColorEnum.DrakGreen: return new Color32(0x2e, 0x8b, 0x2e, 0xff);
            case ColorEnum.Blue: return new Color32(0x3c, 0xa0, 0xff, 0xff);
            case ColorEnum.Purple: return new Color32(0xc8, 0x5a, 0xff, 0xff);
            case ColorEnum.Orange: return new Color32(0xff, 0x96, 0x1e, 0xff);
            case ColorEnum.Gray: return new Color32(0x99, 0x99, 0x99, 0xff);
            default: return new Color32(0xff, 0xff, 0xff, 0xff);
        }
    }

    public static string ColorToHex(ColorEnum color, bool withSharp)
    {
        Color32 c = GetColor(color);
        // Only r, g and b are written, two lower-case hex digits each; alpha is dropped, which
        // gives six digits.
        string hex = c.r.ToString("x2") + c.g.ToString("x2") + c.b.ToString("x2");
        return withSharp ? "#" + hex : hex;
    }

    private static int RareIndex(int rareType)
    {
        // e.g. rarity 4 keeps index 4, while 0, -1 or 6 give index 0.
        return rareType > 0 && rareType < RARE_COLOR_NAMES.Length ? rareType : 0;
    }

    /// <summary>
    /// The colour word that sprite names of the rarity carry, e.g. "itembg_purple".
    /// </summary>
    public static string GetRareColorName(int rareType)
    {
        return RARE_COLOR_NAMES[RareIndex(rareType)];
    }

    public static Color GetRareColor(int rareType)
    {
        return GetColor(RARE_COLORS[RareIndex(rareType)]);
    }
}
