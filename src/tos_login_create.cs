using System.IO;

/// <summary>
/// Create the account's role on this server; the answer is toc_login_create.
/// </summary>
internal class tos_login_create : tos_base
{
    public string name;

    public override string Typ { get { return "login"; } }
    public override string Key { get { return "create"; } }
    public override string Name { get { return "tos_login_create"; } }
    public override int Id { get { return 65538; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, name);
        bw.Write(sid);
    }
}
