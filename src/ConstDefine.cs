/// <summary>Game tags (WorldManager.CheckGameTags) that code tests by name.</summary>
public static class ConstDefine
{
    public const string CLIENT_GAME_TAG_BOW = "bow";
}
