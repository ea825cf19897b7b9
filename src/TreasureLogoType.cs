/// <summary>The logo RobTreasureBehavior puts over another player: the treasure carrier's mark, or the plain one.</summary>
public enum TreasureLogoType
{
    NoTreasure = 0,
    Treasure = 1,
}
