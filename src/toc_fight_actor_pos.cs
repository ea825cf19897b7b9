
/// <summary>
/// Decodes the actor_pos fight message: an Int32 actor id, a UInt16-prefixed array of floats stored
/// as pos, and the trailing sid, read in exactly that order.
/// </summary>
internal class toc_fight_actor_pos : toc_base {
    public int id;
    public float[] pos;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "actor_pos";
        }
    }
    public override string Name {
        get {
            return "toc_fight_actor_pos";
        }
    }
    public override int Id {
        get {
            return 262229;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        // A count of 0 yields an empty array rather than null; 3 floats take 12 bytes.
        int count = br.ReadUInt16();
        float[] posArray = new float[count];
        for (int i = 0; i < count; i++) {
            posArray[i] = br.ReadSingle();
        }
        pos = posArray;
        sid = br.ReadUInt32();
    }
    public toc_fight_actor_pos() {
    }
}
