/*
 * Decodes a UInt16-counted Int32 array into list, then reads the sid.
 */
using System.IO;

class toc_fight_transporting_list : toc_base
{
    public int[] list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "transporting_list"; } }
    public override string Name { get { return "toc_fight_transporting_list"; } }
    public override int Id { get { return 262268; } }
    public override void Load(BinaryReader br)
    {
        // A count of n reads 2 + 4n bytes, so 2 entries take 10 bytes; a count larger than the
        // remaining data makes ReadInt32 throw EndOfStreamException.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new int[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            ary0[idx0] = br.ReadInt32();
        }
        this.list = ary0;
        this.sid = br.ReadUInt32();
    }
}
