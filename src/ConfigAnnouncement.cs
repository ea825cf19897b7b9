/// <summary>
/// ConfigBase over ConfigAnnouncementLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigAnnouncement : ConfigBase<ConfigAnnouncementLine>
{
    private ConfigAnnouncement()
        : base("ID")
    {
    }
}
