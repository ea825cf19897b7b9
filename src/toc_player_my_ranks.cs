/// <summary>The player's place in each rank list.</summary>
internal class toc_player_my_ranks : toc_base {
    public my_rank[] ranks;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "my_ranks"; } }
    public override string Name { get { return "toc_player_my_ranks"; } }
    public override int Id { get { return 131101; } }

    public override void Load(System.IO.BinaryReader br) {
        // Each entry is a name string, then rank, val and ext as 32-bit integers, 12 bytes after
        // the name. The order matters, because all three are the same type and a swap would go
        // unnoticed.
        int __ranks1_cnt = br.ReadUInt16();
        my_rank[] __ranks1 = new my_rank[__ranks1_cnt];
        for (int __i1 = 0; __i1 < __ranks1_cnt; ++__i1) {
            my_rank __data2 = new my_rank();
            __data2.name = toc_base.LoadString(br);
            __data2.rank = br.ReadInt32();
            __data2.val = br.ReadInt32();
            __data2.ext = br.ReadInt32();
            __ranks1[__i1] = __data2;
        }
        ranks = __ranks1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Entries stay in wire order; Load does not index them by name.
    /// </summary>
    public class my_rank {
        public string name;
        public int rank;
        public int val;
        public int ext;
    }
}
