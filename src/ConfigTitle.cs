public class ConfigTitle : ConfigBase<ConfigTitleLine>
{
    private ConfigTitle()
        : base("Title")
    {
    }

    /// <summary>
    /// The sprite name of a title; type counts from 1 into icon. "" when the title or type is unknown.
    /// </summary>
    public static string GetIcon(string title, int type)
    {
        ConfigTitleLine line = ConfigManager.GetConfig<ConfigTitle>().GetLine(title);
        if (line == null || line.icon == null || type < 1 || type > line.icon.Length)
            return "";
        return line.icon[type - 1];
    }
}
