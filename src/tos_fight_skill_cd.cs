/*
 * Request and reply share Id 262269. The request writes a skill_id and the sid. The reply reads
 * skill_id, a UInt32 timestamp and the sid.
 */
using System.IO;

class tos_fight_skill_cd : tos_base
{
    public int skill_id;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "skill_cd"; } }
    public override string Name { get { return "tos_fight_skill_cd"; } }
    public override int Id { get { return 262269; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.skill_id);
        bw.Write(this.sid);
    }
}
class toc_fight_skill_cd : toc_base
{
    public int skill_id;
    public uint timestamp;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "skill_cd"; } }
    public override string Name { get { return "toc_fight_skill_cd"; } }
    public override int Id { get { return 262269; } }
    public override void Load(BinaryReader br)
    {
        this.skill_id = br.ReadInt32();
        // The value is read as unsigned, so values above Int32.MaxValue keep their full range in
        // the uint field.
        this.timestamp = br.ReadUInt32();
        this.sid = br.ReadUInt32();
    }
}
