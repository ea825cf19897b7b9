/// <summary>Recent lottery winners.</summary>
internal class toc_player_get_lottery_rank : toc_base {
    public rank_player[] player_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_lottery_rank"; } }
    public override string Name { get { return "toc_player_get_lottery_rank"; } }
    public override int Id { get { return 131140; } }

    public override void Load(System.IO.BinaryReader br) {
        // Up to 65535 winners, each a name string followed by a 32-bit reward_id, so entry size
        // varies with the name.
        int __player_list1_cnt = br.ReadUInt16();
        rank_player[] __player_list1 = new rank_player[__player_list1_cnt];
        for (int __i1 = 0; __i1 < __player_list1_cnt; ++__i1) {
            rank_player __data2 = new rank_player();
            __data2.name = toc_base.LoadString(br);
            __data2.reward_id = br.ReadInt32();
            __player_list1[__i1] = __data2;
        }
        player_list = __player_list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// reward_id is stored as sent; Load does not resolve it to an item or reward record.
    /// </summary>
    public class rank_player {
        public string name;
        public int reward_id;
    }
}
