/// <summary>Result of a sign-in of the given type.</summary>
internal class toc_player_sign_in : toc_base {
    public int type;
    public int flag;
    public p_signin_data_toc data;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "sign_in"; } }
    public override string Name { get { return "toc_player_sign_in"; } }
    public override int Id { get { return 131106; } }

    /// <summary>
    /// The layout is type, flag, one embedded sign-in record, then sid. The record has the same
    /// layout as each block of toc_player_signin_data.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        type = br.ReadInt32();
        flag = br.ReadInt32();
        // The record holds signined_times, last_sginin_time and a UInt16-counted Int32 list of
        // rewarded entries. A count of 0 yields an empty rewarded array.
        p_signin_data_toc __data1 = new p_signin_data_toc();
        __data1.signined_times = br.ReadInt32();
        __data1.last_sginin_time = br.ReadInt32();
        int __rewarded2_cnt = br.ReadUInt16();
        int[] __rewarded2 = new int[__rewarded2_cnt];
        for (int __i2 = 0; __i2 < __rewarded2_cnt; ++__i2) {
            __rewarded2[__i2] = br.ReadInt32();
        }
        __data1.rewarded = __rewarded2;
        data = __data1;
        sid = br.ReadUInt32();
    }
}
