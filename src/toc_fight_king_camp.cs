
/// <summary>
/// Decodes the king_camp fight message: a UInt16-prefixed list of camp and score pairs, then the
/// Int32 king_camp_last_win value and the trailing sid.
/// </summary>
internal class toc_fight_king_camp : toc_base {
    public p_king_camp_info[] camps;
    public int king_camp_last_win;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "king_camp";
        }
    }
    public override string Name {
        get {
            return "toc_fight_king_camp";
        }
    }
    public override int Id {
        get {
            return 262214;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        // Each camp entry is two Int32 values, so 3 camps occupy 2 + 24 = 26 bytes before
        // king_camp_last_win is read.
        int count = br.ReadUInt16();
        p_king_camp_info[] campArray = new p_king_camp_info[count];
        for (int i = 0; i < count; i++) {
            p_king_camp_info info = new p_king_camp_info();
            info.camp = br.ReadInt32();
            info.king_camp_score = br.ReadInt32();
            campArray[i] = info;
        }
        camps = campArray;
        king_camp_last_win = br.ReadInt32();
        sid = br.ReadUInt32();
    }
    public toc_fight_king_camp() {
    }
}
