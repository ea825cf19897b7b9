
/// <summary>
/// Decodes the bomb_info fight message: the Int32 bomb holder, a UInt16-prefixed float array stored
/// as bomb_point, then the trailing sid.
/// </summary>
internal class toc_fight_bomb_info : toc_base {
    public int bomb_holder;
    public float[] bomb_point;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "bomb_info";
        }
    }
    public override string Name {
        get {
            return "toc_fight_bomb_info";
        }
    }
    public override int Id {
        get {
            return 262212;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        bomb_holder = br.ReadInt32();
        // The float count is read rather than fixed, so bomb_point may be empty; four points take
        // 2 + 16 bytes.
        int count = br.ReadUInt16();
        float[] points = new float[count];
        for (int i = 0; i < count; i++) {
            points[i] = br.ReadSingle();
        }
        bomb_point = points;
        sid = br.ReadUInt32();
    }
    public toc_fight_bomb_info() {
    }
}
