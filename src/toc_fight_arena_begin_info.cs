
/// <summary>
/// Decodes the arena_begin_info fight message: two UInt16-prefixed lists of arena player records
/// for sides a and b, then three Int32 values and the trailing sid. Both lists use the same 12-byte
/// record layout, read by two identical loops whose field order must match the wire layout of
/// p_arena_player_info.
/// </summary>
internal class toc_fight_arena_begin_info : toc_base {
    public p_arena_player_info[] a_info;
    public p_arena_player_info[] b_info;
    public int a_index;
    public int b_index;
    public int time;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "arena_begin_info";
        }
    }
    public override string Name {
        get {
            return "toc_fight_arena_begin_info";
        }
    }
    public override int Id {
        get {
            return 262209;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        int aCount = br.ReadUInt16();
        p_arena_player_info[] aArray = new p_arena_player_info[aCount];
        for (int i = 0; i < aCount; i++) {
            p_arena_player_info info = new p_arena_player_info();
            info.actor_id = br.ReadInt32();
            info.camp = br.ReadInt32();
            info.order = br.ReadInt32();
            aArray[i] = info;
        }
        a_info = aArray;
        // The b count comes right after the last a record, so a miscounted a list would shift
        // every later read; with 2 a players it starts 2 + 24 = 26 bytes in.
        int bCount = br.ReadUInt16();
        p_arena_player_info[] bArray = new p_arena_player_info[bCount];
        for (int i = 0; i < bCount; i++) {
            p_arena_player_info info = new p_arena_player_info();
            info.actor_id = br.ReadInt32();
            info.camp = br.ReadInt32();
            info.order = br.ReadInt32();
            bArray[i] = info;
        }
        b_info = bArray;
        a_index = br.ReadInt32();
        b_index = br.ReadInt32();
        time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
    public toc_fight_arena_begin_info() {
    }
}
