/*
 * Microblog my_data request with no fields. Save writes only sid, so the Id alone says what is
 * being asked for.
 */
using System.IO;

internal class tos_microblog_my_data : tos_base
{
    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "my_data"; } }
    public override string Name { get { return "tos_microblog_my_data"; } }
    public override int Id { get { return 917505; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
