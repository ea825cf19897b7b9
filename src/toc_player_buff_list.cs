/// <summary>The player's buffs and their end times.</summary>
internal class toc_player_buff_list : toc_base {
    public buff[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buff_list"; } }
    public override string Name { get { return "toc_player_buff_list"; } }
    public override int Id { get { return 131121; } }

    public override void Load(System.IO.BinaryReader br) {
        int __list1_cnt = br.ReadUInt16();
        // A UInt16 count comes first. Each buff is then two 4-byte integers, buff_id before
        // time_limit, so 2 buffs take 2+16 bytes before sid.
        buff[] __list1 = new buff[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            buff __data2 = new buff();
            __data2.buff_id = br.ReadInt32();
            __data2.time_limit = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        list = __list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Nested record for one entry of list. It has no behaviour, only the two fields that Load
    /// fills.
    /// </summary>
    public class buff {
        public int buff_id;
        public int time_limit;
    }
}
