
/// <summary>
/// Decodes the incoming weapon_awaken_skill message, which shares its Key and Id 262221 with
/// tos_fight_weapon_awaken_skill. It reads three Int32 values, a UInt16-prefixed float array, a
/// UInt16-prefixed Int32 target array, then the inherited from field and sid.
/// </summary>
internal class toc_fight_weapon_awaken_skill : toc_fight_base {
    public int awaken_id;
    public int skill_id;
    public int life;
    public float[] pos;
    public int[] target_ids;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "weapon_awaken_skill";
        }
    }
    public override string Name {
        get {
            return "toc_fight_weapon_awaken_skill";
        }
    }
    public override int Id {
        get {
            return 262221;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        awaken_id = br.ReadInt32();
        skill_id = br.ReadInt32();
        life = br.ReadInt32();
        int posCount = br.ReadUInt16();
        float[] posArray = new float[posCount];
        for (int i = 0; i < posCount; i++) {
            posArray[i] = br.ReadSingle();
        }
        pos = posArray;
        int targetCount = br.ReadUInt16();
        int[] targets = new int[targetCount];
        for (int i = 0; i < targetCount; i++) {
            targets[i] = br.ReadInt32();
        }
        target_ids = targets;
        // Here from is read after both lists and just before sid, and it belongs to toc_fight_base
        // rather than to this class.
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
    public toc_fight_weapon_awaken_skill() {
    }
}
