/// <summary>
/// Atlas names as ResourceManager.LoadSprite takes them (the atlas lives at "Atlas/" + name).
/// </summary>
public static class AtlasName
{
    public const string Common = "Common";
    public const string Battle = "Battle";
    public const string GunKing = "GunKing";
    public const string Icon = "Icon";
    public const string Package = "Package";
    public const string Strengthen = "Strengthen";
}
