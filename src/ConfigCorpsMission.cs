/// <summary>
/// ConfigBase over TDCorpsMission rows, given "ID"; private constructor only.
/// </summary>
public class ConfigCorpsMission : ConfigBase<TDCorpsMission>
{
    private ConfigCorpsMission()
        : base("ID")
    {
    }
}
