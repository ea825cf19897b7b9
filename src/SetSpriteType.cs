/// <summary>
/// How ExtendFuncHelper.SetSprite sizes the image: NORMAL keeps the image's rect, ORIGINAL takes
/// the sprite's own size.
/// </summary>
public enum SetSpriteType
{
    NORMAL,
    ORIGINAL,
}
