/// <summary>
/// Ten UI layer names, numbered 0 (Root) to 9 (Guide) in declared order.
/// </summary>
public enum LayerType
{
    Root,
    Content,
    TV,
    POP,
    Chat,
    Laba,
    Tip,
    Loading,
    AnitAddiction,
    Guide,
}
