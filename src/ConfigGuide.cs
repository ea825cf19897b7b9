/// <summary>
/// Config table of ConfigGuideLine rows; its constructor hands ConfigBase "GuideId".
/// </summary>
public class ConfigGuide : ConfigBase<ConfigGuideLine>
{
    private ConfigGuide()
        : base("GuideId")
    {
    }
}
