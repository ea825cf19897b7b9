/*
 * Decodes two UInt16-counted arrays one after the other: a flat Int32 resources list, then occupy
 * entries. Each occupy entry has its own separately counted scores array, placed between owner and
 * the two occupyMember fields. The sid comes last.
 */
using System.IO;

public class p_occupy_info
{
    public int id;
    public int owner;
    public int[] scores;
    public int occupyMember1;
    public int occupyMember2;
}
class toc_fight_occupy : toc_base
{
    public int[] resources;
    public p_occupy_info[] occupy_infos;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "occupy"; } }
    public override string Name { get { return "toc_fight_occupy"; } }
    public override int Id { get { return 262259; } }
    public override void Load(BinaryReader br)
    {
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new int[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            ary0[idx0] = br.ReadInt32();
        }
        this.resources = ary0;
        // The second count starts right after the last resource value, so the resources array has
        // to be read in full first.
        var aryLength1 = (int)br.ReadUInt16();
        var ary1 = new p_occupy_info[aryLength1];
        for (int idx1 = 0; idx1 < aryLength1; idx1++)
        {
            var item1 = new p_occupy_info();
            item1.id = br.ReadInt32();
            item1.owner = br.ReadInt32();
            // Each entry has its own scores count, so an entry with 2 scores is 4 + 4 + 2 + 8 + 4
            // + 4 = 26 bytes, and one with 0 scores is 18 bytes.
            var aryLength2 = (int)br.ReadUInt16();
            var ary2 = new int[aryLength2];
            for (int idx2 = 0; idx2 < aryLength2; idx2++)
            {
                ary2[idx2] = br.ReadInt32();
            }
            item1.scores = ary2;
            item1.occupyMember1 = br.ReadInt32();
            item1.occupyMember2 = br.ReadInt32();
            ary1[idx1] = item1;
        }
        this.occupy_infos = ary1;
        this.sid = br.ReadUInt32();
    }
}
