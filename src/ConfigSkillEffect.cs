/// <summary>
/// ConfigSkillEffect
/// </summary>
public class ConfigSkillEffect : ConfigBase<ConfigSkillEffectLine> 
{
    #region Constructor and Methods
    /// <summary>
    /// Passes the "ID" field name to ConfigBase for the effect rows.
    /// </summary>
    public ConfigSkillEffect() : base("ID")
    { }

    #endregion
}
