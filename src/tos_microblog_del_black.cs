/*
 * Microblog del_black request. Save writes black_id as an eight-byte long before sid. It mirrors
 * add_black, so only the Id tells the two apart.
 */
using System.IO;

internal class tos_microblog_del_black : tos_base
{
    public long black_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "del_black"; } }
    public override string Name { get { return "tos_microblog_del_black"; } }
    public override int Id { get { return 917519; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.black_id);
        bw.Write(this.sid);
    }
}
