/// <summary>
/// Config table of ConfigFightAchieveLine rows, passing the "Type" field name to ConfigBase.
/// </summary>
[System.Serializable]
public class  ConfigPvEFightAchieve :ConfigBase<ConfigFightAchieveLine>{

    private ConfigPvEFightAchieve()
        : base("Type")
    {
    }
}
