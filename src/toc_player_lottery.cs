/// <summary>Lottery state, and the rewards of a draw when reward_id_list is not empty.</summary>
internal class toc_player_lottery : toc_base {
    public int free_times;
    public int free_cd;
    public int award_amount;
    public top_info top_player;
    public int[] reward_id_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "lottery"; } }
    public override string Name { get { return "toc_player_lottery"; } }
    public override int Id { get { return 131139; } }

    /// <summary>
    /// Reads three counters, then the top_player block, then the reward ids, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        free_times = br.ReadInt32();
        free_cd = br.ReadInt32();
        award_amount = br.ReadInt32();
        // top_player is always filled from an 8-byte uid, a name string and a 32-bit amount. Load
        // has no flag for an absent top player, so it is never null.
        top_info __data1 = new top_info();
        __data1.uid = br.ReadInt64();
        __data1.name = toc_base.LoadString(br);
        __data1.award_amount = br.ReadInt32();
        top_player = __data1;
        // An empty reward_id_list yields a zero-length array, not null, so readers can test its
        // Length to tell a state update from a draw.
        int __reward_id_list2_cnt = br.ReadUInt16();
        int[] __reward_id_list2 = new int[__reward_id_list2_cnt];
        for (int __i2 = 0; __i2 < __reward_id_list2_cnt; ++__i2) {
            __reward_id_list2[__i2] = br.ReadInt32();
        }
        reward_id_list = __reward_id_list2;
        sid = br.ReadUInt32();
    }

    public class top_info {
        public long uid;
        public string name;
        public int award_amount;
    }
}
