/*
 * Serializes the legion dismiss message; it declares no fields, so Save writes only the inherited
 * sid.
 */
using System.IO;

internal class tos_legion_dismiss : tos_base
{
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "dismiss"; } }
    public override string Name { get { return "tos_legion_dismiss"; } }
    public override int Id { get { return 655376; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
