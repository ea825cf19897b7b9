/// <summary>The weapon training slots and the speed-ups used today.</summary>
internal class toc_player_weapon_train_info : toc_base {
    public int quicken_times;
    public train_info[] train_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_train_info"; } }
    public override string Name { get { return "toc_player_weapon_train_info"; } }
    public override int Id { get { return 131088; } }

    /// <summary>
    /// Reads quicken_times, then a UInt16-counted list of training slots, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        quicken_times = br.ReadInt32();
        int __train_list1_cnt = br.ReadUInt16();
        train_info[] __train_list1 = new train_info[__train_list1_cnt];
        for (int __i1 = 0; __i1 < __train_list1_cnt; ++__i1) {
            train_info __data2 = new train_info();
            __data2.index = br.ReadInt32();
            __data2.weapon = br.ReadInt32();
            __data2.start_time = br.ReadInt32();
            __data2.need_time = br.ReadInt32();
            // ratio is a 4-byte float between two groups of Int32 values, so each slot is a fixed
            // 24 bytes. A count of 2 consumes 48 bytes before sid.
            __data2.ratio = br.ReadSingle();
            __data2.total_exp = br.ReadInt32();
            __train_list1[__i1] = __data2;
        }
        train_list = __train_list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Holds one slot exactly as read. start_time and need_time are raw Int32 values, and nothing
    /// here combines them.
    /// </summary>
    public class train_info {
        public int index;
        public int weapon;
        public int start_time;
        public int need_time;
        public float ratio;
        public int total_exp;
    }
}
