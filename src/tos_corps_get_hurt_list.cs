/*
 * Serializes the corps get_hurt_list message; it carries no payload fields, so Save writes the
 * inherited sid alone.
 */
using System.IO;

internal class tos_corps_get_hurt_list : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "get_hurt_list"; } }
    public override string Name { get { return "tos_corps_get_hurt_list"; } }
    public override int Id { get { return 458791; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
