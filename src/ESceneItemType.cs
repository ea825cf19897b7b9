/// <summary>
/// The Type column of a scene item (ConfigSceneItemLine.Type); the code only passes it along.
/// </summary>
public enum ESceneItemType
{
}
