/*
 * Decodes a UInt16-counted Int32 array into buff_list, then reads the sid.
 */
using System.IO;

class toc_fight_select_buff : toc_base
{
    public int[] buff_list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "select_buff"; } }
    public override string Name { get { return "toc_fight_select_buff"; } }
    public override int Id { get { return 262255; } }
    public override void Load(BinaryReader br)
    {
        // The layout is 2 + 4n bytes before the sid, so 3 buffs take 14 bytes; a count of zero
        // still gives an empty array.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new int[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            ary0[idx0] = br.ReadInt32();
        }
        this.buff_list = ary0;
        this.sid = br.ReadUInt32();
    }
}
