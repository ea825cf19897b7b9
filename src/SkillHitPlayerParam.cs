/// <summary>
/// Holds a player id and a config id as plain public fields.
/// </summary>
internal class SkillHitPlayerParam
{
    public int playerId;
    public int configId;
}
