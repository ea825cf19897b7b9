/// <summary>The player's tags.</summary>
internal class toc_player_tag_list : toc_base {
    public p_tag[] tag_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "tag_list"; } }
    public override string Name { get { return "toc_player_tag_list"; } }
    public override int Id { get { return 131203; } }

    /// <summary>
    /// A UInt16 count is followed by tag_id and value as two Int32 values per tag, then sid. A
    /// count of 0 gives an empty tag_list.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        int __tag_list1_cnt = br.ReadUInt16();
        p_tag[] __tag_list1 = new p_tag[__tag_list1_cnt];
        for (int __i1 = 0; __i1 < __tag_list1_cnt; ++__i1) {
            p_tag __data2 = new p_tag();
            __data2.tag_id = br.ReadInt32();
            __data2.value = br.ReadInt32();
            __tag_list1[__i1] = __data2;
        }
        tag_list = __tag_list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Holds one tag pair; the same two fields arrive singly in toc_player_update_tag.
    /// </summary>
    public class p_tag {
        public int tag_id;
        public int value;
    }
}
