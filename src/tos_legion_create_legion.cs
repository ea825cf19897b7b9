/*
 * Serializes the legion create_legion message: name goes first through the base SaveString helper,
 * then the 4-byte logo_icon, then the inherited sid.
 */
using System.IO;

internal class tos_legion_create_legion : tos_base
{
    public string name;
    public int logo_icon;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "create_legion"; } }
    public override string Name { get { return "tos_legion_create_legion"; } }
    public override int Id { get { return 655361; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.name);
        bw.Write(this.logo_icon);
        bw.Write(this.sid);
    }
}
