/// <summary>Chat messages received while offline.</summary>
internal class toc_player_offline_chat_msg : toc_base {
    public offline_msg[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "offline_chat_msg"; } }
    public override string Name { get { return "toc_player_offline_chat_msg"; } }
    public override int Id { get { return 131185; } }

    public override void Load(System.IO.BinaryReader br) {
        // Each message is read as: an 8-byte sender id, the name, four 32-bit values, area,
        // channel, msg, then time. Strings sit between the integers, so entries vary in size.
        int __list1_cnt = br.ReadUInt16();
        offline_msg[] __list1 = new offline_msg[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            offline_msg __data2 = new offline_msg();
            __data2.from = br.ReadInt64();
            __data2.name = toc_base.LoadString(br);
            __data2.icon = br.ReadInt32();
            __data2.level = br.ReadInt32();
            __data2.sex = br.ReadInt32();
            __data2.vip_level = br.ReadInt32();
            __data2.area = toc_base.LoadString(br);
            __data2.channel = br.ReadInt32();
            __data2.msg = toc_base.LoadString(br);
            // time is a signed 32-bit value and the last field of each entry, read after msg.
            __data2.time = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        list = __list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Unlike a live chat message, these entries carry a time value and have no hero_type or audio
    /// block, so the two layouts cannot share one parser.
    /// </summary>
    public class offline_msg {
        public long from;
        public string name;
        public int icon;
        public int level;
        public int sex;
        public int vip_level;
        public string area;
        public int channel;
        public string msg;
        public int time;
    }
}
