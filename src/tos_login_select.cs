using System.IO;

/// <summary>
/// Enter the game with one of the account's roles (an id from toc_login_verify's list); the answer is toc_login_select.
/// </summary>
internal class tos_login_select : tos_base
{
    public long id;

    public override string Typ { get { return "login"; } }
    public override string Key { get { return "select"; } }
    public override string Name { get { return "tos_login_select"; } }
    public override int Id { get { return 65539; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(id);
        bw.Write(sid);
    }
}
