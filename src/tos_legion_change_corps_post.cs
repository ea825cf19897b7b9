/*
 * Serializes the legion change_corps_post message: the 8-byte corps_id, then post as a 4-byte int,
 * then the inherited sid, in that fixed order.
 */
using System.IO;

internal class tos_legion_change_corps_post : tos_base
{
    public long corps_id;
    public int post;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "change_corps_post"; } }
    public override string Name { get { return "tos_legion_change_corps_post"; } }
    public override int Id { get { return 655373; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.corps_id);
        bw.Write(this.post);
        bw.Write(this.sid);
    }
}
