/*
 * Serializes the legion quit message; with no fields of its own, Save emits only the inherited
 * sid.
 */
using System.IO;

internal class tos_legion_quit : tos_base
{
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "quit"; } }
    public override string Name { get { return "tos_legion_quit"; } }
    public override int Id { get { return 655370; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
