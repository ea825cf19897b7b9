/// <summary>Result of a weapon awakening.</summary>
internal class toc_player_weapon_awaken : toc_base {
    public int weapon_id;
    public bool ret_code;
    public int level;
    public int[] weapon_prop;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_awaken"; } }
    public override string Name { get { return "toc_player_weapon_awaken"; } }
    public override int Id { get { return 131091; } }

    /// <summary>
    /// Reads weapon_id, the ret_code flag, level, a UInt16-counted Int32 property list, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        weapon_id = br.ReadInt32();
        // ret_code is a one-byte Boolean read by ReadBoolean, so level starts one byte later, not
        // four.
        ret_code = br.ReadBoolean();
        level = br.ReadInt32();
        // A count of 0 gives an empty weapon_prop array rather than null.
        int __weapon_prop1_cnt = br.ReadUInt16();
        int[] __weapon_prop1 = new int[__weapon_prop1_cnt];
        for (int __i1 = 0; __i1 < __weapon_prop1_cnt; ++__i1) {
            __weapon_prop1[__i1] = br.ReadInt32();
        }
        weapon_prop = __weapon_prop1;
        sid = br.ReadUInt32();
    }
}
