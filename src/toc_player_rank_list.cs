/// <summary>One page of a rank list; start is the rank of the first entry, size the list length.</summary>
internal class toc_player_rank_list : toc_base {
    public string name;
    public int page;
    public int start;
    public int size;
    public rank_info[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "rank_list"; } }
    public override string Name { get { return "toc_player_rank_list"; } }
    public override int Id { get { return 131085; } }

    /// <summary>
    /// Reads fields in the exact order the sender writes them: name, page, start, size, the counted
    /// entry list, then the trailing sid. Moving any read shifts every later field.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        name = toc_base.LoadString(br);
        page = br.ReadInt32();
        start = br.ReadInt32();
        size = br.ReadInt32();
        // The list length comes from this UInt16 prefix, not from size. It ranges from 0 to 65535,
        // and a 0 yields an empty array rather than null.
        int __list1_cnt = br.ReadUInt16();
        rank_info[] __list1 = new rank_info[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            rank_info __data2 = new rank_info();
            __data2.id = br.ReadInt64();
            __data2.name = toc_base.LoadString(br);
            __data2.corps_name = toc_base.LoadString(br);
            __data2.val = br.ReadInt32();
            __data2.ext = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        // The list is assigned only after the loop finishes, so a read failure partway through
        // leaves the previous list in place.
        list = __list1;
        sid = br.ReadUInt32();
    }

    public class rank_info {
        public long id;
        public string name;
        public string corps_name;
        public int val;
        public int ext;
    }
}
