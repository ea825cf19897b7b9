/*
 * Decodes a UInt16-counted list of p_king_score entries, setting only actor_id and score on each,
 * and then reads the sid.
 */
using System.IO;

class toc_fight_energy : toc_base
{
    public p_king_score[] list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "energy"; } }
    public override string Name { get { return "toc_fight_energy"; } }
    public override int Id { get { return 262247; } }
    public override void Load(BinaryReader br)
    {
        // Each entry takes 8 bytes (two Int32 values), so 4 entries read 2 + 32 bytes, and a count
        // of 0 gives an empty array rather than null.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_king_score[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_king_score();
            item0.actor_id = br.ReadInt32();
            item0.score = br.ReadInt32();
            ary0[idx0] = item0;
        }
        this.list = ary0;
        this.sid = br.ReadUInt32();
    }
}
