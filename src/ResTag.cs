/// <summary>
/// Tags are distinct powers of two, so they combine as bit flags, e.g. Forever | AssetBundle = 5.
/// </summary>
public static class ResTag
{
    public const int Forever = 1;
    public const int Battle = 2;
    public const int AssetBundle = 4;
}
