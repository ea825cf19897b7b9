/// <summary>The channels and how full they are, the list PanelChannelList shows (as p_channel_info).</summary>
internal class toc_player_channel_list : toc_base {
    public p_channel_info[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "channel_list"; } }
    public override string Name { get { return "toc_player_channel_list"; } }
    public override int Id { get { return 131144; } }

    public override void Load(System.IO.BinaryReader br) {
        // The count is an unsigned 16-bit value, so 0 to 65535 channels; each entry is then read
        // as a 32-bit id, two strings and two 32-bit counts, in this fixed order.
        int __list1_cnt = br.ReadUInt16();
        p_channel_info[] __list1 = new p_channel_info[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            p_channel_info __data2 = new p_channel_info();
            __data2.id = br.ReadInt32();
            __data2.typ = toc_base.LoadString(br);
            __data2.subtyp = toc_base.LoadString(br);
            __data2.player_cnt = br.ReadInt32();
            __data2.player_max = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        // This runs only after the loop, so a stream that ends mid-list throws before list
        // changes. sid always comes last.
        list = __list1;
        sid = br.ReadUInt32();
    }
}
