/// <summary>
/// Texts shown for the server's error codes.
/// </summary>
public class ConfigMsgStr : ConfigBase<ConfigMsgStrLine>
{
    private ConfigMsgStr()
        : base("ID")
    {
    }

    /// <summary>
    /// Null when the code has no text.
    /// </summary>
    public string GetMsgStr(int errCode)
    {
        ConfigMsgStrLine line = GetLine(errCode);
        return line != null ? line.Msg : null;
    }
}
