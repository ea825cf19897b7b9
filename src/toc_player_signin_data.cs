/// <summary>Daily, monthly and cumulative sign-in state.</summary>
internal class toc_player_signin_data : toc_base {
    public p_signin_data_toc day_signin;
    public p_signin_data_toc monthly_signin;
    public p_signin_data_toc cumulate_signin_new;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "signin_data"; } }
    public override string Name { get { return "toc_player_signin_data"; } }
    public override int Id { get { return 131105; } }

    /// <summary>
    /// Reads three sign-in records back to back with identical layouts: daily, then monthly, then
    /// cumulative, followed by sid. Their order alone decides which field each record lands in.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        p_signin_data_toc __data1 = new p_signin_data_toc();
        __data1.signined_times = br.ReadInt32();
        __data1.last_sginin_time = br.ReadInt32();
        // Each record's rewarded list has its own UInt16 count, so where the next record starts
        // depends on this count. For example, 2 rewarded entries make this record 4 + 4 + 2 + 8 =
        // 18 bytes.
        int __rewarded2_cnt = br.ReadUInt16();
        int[] __rewarded2 = new int[__rewarded2_cnt];
        for (int __i2 = 0; __i2 < __rewarded2_cnt; ++__i2) {
            __rewarded2[__i2] = br.ReadInt32();
        }
        __data1.rewarded = __rewarded2;
        day_signin = __data1;
        p_signin_data_toc __data3 = new p_signin_data_toc();
        __data3.signined_times = br.ReadInt32();
        __data3.last_sginin_time = br.ReadInt32();
        // The monthly record starts right after the last Int32 of the daily list.
        int __rewarded4_cnt = br.ReadUInt16();
        int[] __rewarded4 = new int[__rewarded4_cnt];
        for (int __i4 = 0; __i4 < __rewarded4_cnt; ++__i4) {
            __rewarded4[__i4] = br.ReadInt32();
        }
        __data3.rewarded = __rewarded4;
        monthly_signin = __data3;
        p_signin_data_toc __data5 = new p_signin_data_toc();
        __data5.signined_times = br.ReadInt32();
        __data5.last_sginin_time = br.ReadInt32();
        // The cumulative record uses the same layout again, and a count of 0 still allocates an
        // empty array.
        int __rewarded6_cnt = br.ReadUInt16();
        int[] __rewarded6 = new int[__rewarded6_cnt];
        for (int __i6 = 0; __i6 < __rewarded6_cnt; ++__i6) {
            __rewarded6[__i6] = br.ReadInt32();
        }
        __data5.rewarded = __rewarded6;
        cumulate_signin_new = __data5;
        // sid follows the third record.
        sid = br.ReadUInt32();
    }
}
