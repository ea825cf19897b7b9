/// <summary>Online time and the state of each welfare reward (p_welfare_data_toc, read by OnlineClock.UpdateView).</summary>
internal class toc_player_welfare_data : toc_base {
    public p_welfare_data_toc data;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "welfare_data"; } }
    public override string Name { get { return "toc_player_welfare_data"; } }
    public override int Id { get { return 131107; } }

    /// <summary>
    /// Reads total_online_time, last_online_time, a UInt16-counted Int32 welfare_list, then sid,
    /// gathering the first three into one p_welfare_data_toc.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        p_welfare_data_toc __data1 = new p_welfare_data_toc();
        __data1.total_online_time = br.ReadInt32();
        __data1.last_online_time = br.ReadInt32();
        int __welfare_list2_cnt = br.ReadUInt16();
        int[] __welfare_list2 = new int[__welfare_list2_cnt];
        for (int __i2 = 0; __i2 < __welfare_list2_cnt; ++__i2) {
            __welfare_list2[__i2] = br.ReadInt32();
        }
        __data1.welfare_list = __welfare_list2;
        // data is replaced only after the whole record is read, so a short stream throws and
        // leaves the previous record in place.
        data = __data1;
        sid = br.ReadUInt32();
    }
}
