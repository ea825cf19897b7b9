/*
 * Request and reply share Id 262267. The request carries only the sid. The reply, which derives
 * from toc_fight_base, reads one Int32 into its inherited from field and then the sid.
 */
using System.IO;

class tos_fight_finish_transport : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "finish_transport"; } }
    public override string Name { get { return "tos_fight_finish_transport"; } }
    public override int Id { get { return 262267; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
class toc_fight_finish_transport : toc_fight_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "finish_transport"; } }
    public override string Name { get { return "toc_fight_finish_transport"; } }
    public override int Id { get { return 262267; } }
    public override void Load(BinaryReader br)
    {
        // from is declared in toc_fight_base rather than here, and it has to be read before the
        // sid.
        this.from = br.ReadInt32();
        this.sid = br.ReadUInt32();
    }
}
