/*
 * Decodes a UInt16-counted Int32 array into list, then reads the sid.
 */
using System.IO;

class toc_fight_role_select_list : toc_base
{
    public int[] list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "role_select_list"; } }
    public override string Name { get { return "toc_fight_role_select_list"; } }
    public override int Id { get { return 262252; } }
    public override void Load(BinaryReader br)
    {
        // The count is unsigned, so it ranges from 0 to 65535; 5 items read 2 + 20 bytes, and a
        // count of 0 gives an empty array, never null.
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
