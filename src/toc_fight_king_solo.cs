
/// <summary>
/// Decodes the king_solo fight message: a UInt16-prefixed list of per-actor records, each holding
/// actor_id, king_cur_seq and king_cur_weapon_kill as Int32 values, followed by the trailing sid.
/// </summary>
internal class toc_fight_king_solo : toc_base {
    public p_king_solo_info[] list;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "king_solo";
        }
    }
    public override string Name {
        get {
            return "toc_fight_king_solo";
        }
    }
    public override int Id {
        get {
            return 262215;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        // Only sid follows the list, so 2 entries mean 2 + 24 bytes, then 4 more for sid.
        int count = br.ReadUInt16();
        p_king_solo_info[] infos = new p_king_solo_info[count];
        for (int i = 0; i < count; i++) {
            p_king_solo_info info = new p_king_solo_info();
            info.actor_id = br.ReadInt32();
            info.king_cur_seq = br.ReadInt32();
            info.king_cur_weapon_kill = br.ReadInt32();
            infos[i] = info;
        }
        list = infos;
        sid = br.ReadUInt32();
    }
    public toc_fight_king_solo() {
    }
}
