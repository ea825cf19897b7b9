/// <summary>Reward of the last game; weapon_exp_reward holds [item id, exp] pairs.</summary>
internal class toc_player_game_reward : toc_base {
    public int exp;
    public int coin;
    public int medal;
    public ItemInfo[] item_reward;
    public int[][] weapon_exp_reward;
    public int[] weapon_durability_reduce;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "game_reward"; } }
    public override string Name { get { return "toc_player_game_reward"; } }
    public override int Id { get { return 131112; } }

    /// <summary>
    /// Reads three fixed rewards, then three counted lists in turn (items, weapon experience,
    /// durability loss), then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        exp = br.ReadInt32();
        coin = br.ReadInt32();
        medal = br.ReadInt32();
        int __item_reward1_cnt = br.ReadUInt16();
        ItemInfo[] __item_reward1 = new ItemInfo[__item_reward1_cnt];
        for (int __i1 = 0; __i1 < __item_reward1_cnt; ++__i1) {
            // Each item is 12 bytes: ID and cnt as 32-bit integers, then day as a 4-byte float.
            ItemInfo __data2 = new ItemInfo();
            __data2.ID = br.ReadInt32();
            __data2.cnt = br.ReadInt32();
            __data2.day = br.ReadSingle();
            __item_reward1[__i1] = __data2;
        }
        item_reward = __item_reward1;
        // This is a list of lists: an outer 16-bit count, then for each row its own 16-bit count
        // and that many integers. For example, outer count 2 with rows [5, 30] and [7, 10] takes 2
        // + (2 + 8) + (2 + 8) = 22 bytes.
        int __weapon_exp_reward3_cnt = br.ReadUInt16();
        int[][] __weapon_exp_reward3 = new int[__weapon_exp_reward3_cnt][];
        for (int __i3 = 0; __i3 < __weapon_exp_reward3_cnt; ++__i3) {
            // Rows may differ in length, including zero; Load does not require two values per row.
            int __weapon_exp_reward4_cnt = br.ReadUInt16();
            int[] __weapon_exp_reward4 = new int[__weapon_exp_reward4_cnt];
            for (int __i4 = 0; __i4 < __weapon_exp_reward4_cnt; ++__i4) {
                __weapon_exp_reward4[__i4] = br.ReadInt32();
            }
            __weapon_exp_reward3[__i3] = __weapon_exp_reward4;
        }
        weapon_exp_reward = __weapon_exp_reward3;
        // This is a flat integer list; Load does not tie its entries by index to
        // weapon_exp_reward.
        int __weapon_durability_reduce5_cnt = br.ReadUInt16();
        int[] __weapon_durability_reduce5 = new int[__weapon_durability_reduce5_cnt];
        for (int __i5 = 0; __i5 < __weapon_durability_reduce5_cnt; ++__i5) {
            __weapon_durability_reduce5[__i5] = br.ReadInt32();
        }
        weapon_durability_reduce = __weapon_durability_reduce5;
        sid = br.ReadUInt32();
    }
}
