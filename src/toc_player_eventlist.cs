/// <summary>The player's event progress.</summary>
internal class toc_player_eventlist : toc_base {
    public p_player_event[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "eventlist"; } }
    public override string Name { get { return "toc_player_eventlist"; } }
    public override int Id { get { return 131178; } }

    public override void Load(System.IO.BinaryReader br) {
        // Each event is 17 bytes: a 32-bit id, a one-byte open flag, then progress, total and
        // reward as 32-bit integers.
        int __list1_cnt = br.ReadUInt16();
        p_player_event[] __list1 = new p_player_event[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            p_player_event __data2 = new p_player_event();
            __data2.id = br.ReadInt32();
            // ReadBoolean reads a single byte and treats any nonzero value as true, which is why
            // each entry is 17 bytes rather than 20.
            __data2.open = br.ReadBoolean();
            __data2.progress = br.ReadInt32();
            __data2.total = br.ReadInt32();
            __data2.reward = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        list = __list1;
        sid = br.ReadUInt32();
    }
}
