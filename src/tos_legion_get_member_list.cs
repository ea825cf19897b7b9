/*
 * Serializes the legion get_member_list message: Save writes the 4-byte page value followed by the
 * inherited sid, matching legion get_list except for Id and Key.
 */
using System.IO;

internal class tos_legion_get_member_list : tos_base
{
    public int page;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "get_member_list"; } }
    public override string Name { get { return "tos_legion_get_member_list"; } }
    public override int Id { get { return 655366; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.page);
        bw.Write(this.sid);
    }
}
