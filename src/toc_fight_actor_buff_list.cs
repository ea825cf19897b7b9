
/// <summary>
/// Decodes the actor_buff_list fight message: an Int32 actor id, a length-prefixed list of buffs of
/// three Int32 values each, then the trailing sid. Typ, Key, Name and Id are fixed constants, and
/// Load is the only step that reads data.
/// </summary>
internal class toc_fight_actor_buff_list : toc_base {
    public int id;
    public p_actor_buff_toc[] buff_list;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "actor_buff_list";
        }
    }
    public override string Name {
        get {
            return "toc_fight_actor_buff_list";
        }
    }
    public override int Id {
        get {
            return 262228;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        // The count is an unsigned 16-bit prefix, so 0 to 65535 entries; with 2 buffs the loop
        // consumes 2 × 12 = 24 bytes before sid.
        int count = br.ReadUInt16();
        p_actor_buff_toc[] buffs = new p_actor_buff_toc[count];
        for (int i = 0; i < count; i++) {
            p_actor_buff_toc buff = new p_actor_buff_toc();
            buff.buff_id = br.ReadInt32();
            buff.start_time = br.ReadInt32();
            buff.end_time = br.ReadInt32();
            buffs[i] = buff;
        }
        buff_list = buffs;
        sid = br.ReadUInt32();
    }
    public toc_fight_actor_buff_list() {
    }
}
