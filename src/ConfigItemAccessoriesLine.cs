using System;

[Serializable]
public class ConfigItemAccessoriesLine : ConfigItemLine
{
    public string[] AddProps;
    public string[] DispProps;
    public int Part;
    public int Suit;

    /// <summary>
    /// The quality line of each entry of AddProps, in order; null where ConfigAccessoryQuality has none.
    /// </summary>
    public ConfigAccessoryQualityLine[] GetAddProp()
    {
        if (AddProps == null)
            return new ConfigAccessoryQualityLine[0];
        ConfigAccessoryQuality config = ConfigManager.GetConfig<ConfigAccessoryQuality>();
        ConfigAccessoryQualityLine[] lines = new ConfigAccessoryQualityLine[AddProps.Length];
        for (int i = 0; i < AddProps.Length; i++)
            lines[i] = config.GetLine(AddProps[i]);
        return lines;
    }
}
