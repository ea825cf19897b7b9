/*
 * Room message keyed notice_leave, id 393245, with no fields of its own; Save writes only the base
 * class's sid.
 */
using System.IO;

internal class tos_room_notice_leave : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "notice_leave"; } }
    public override string Name { get { return "tos_room_notice_leave"; } }
    public override int Id { get { return 393245; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
