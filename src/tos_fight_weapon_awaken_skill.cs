
/// <summary>
/// Encodes the outgoing weapon_awaken_skill request, the write-side counterpart of
/// toc_fight_weapon_awaken_skill under the same Id, but it carries only awaken_id, pos and
/// target_ids plus the trailing sid.
/// </summary>
internal class tos_fight_weapon_awaken_skill : tos_base {
    public int awaken_id;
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
            return "tos_fight_weapon_awaken_skill";
        }
    }
    public override int Id {
        get {
            return 262221;
        }
    }
    public override void Save(System.IO.BinaryWriter bw) {
        bw.Write(awaken_id);
        float[] posArray = pos;
        // Both arrays pass through tos_base.Assert for null and for a length of at most 32767
        // before that length is cast to ushort; 5 floats write 2 + 20 bytes.
        tos_base.Assert(posArray != null, "null value: this.pos", null);
        tos_base.Assert(posArray.Length <= 32767, "this.pos length out of range:", posArray.Length);
        bw.Write((ushort)posArray.Length);
        for (int i = 0; i < posArray.Length; i++) {
            bw.Write(posArray[i]);
        }
        int[] targets = target_ids;
        tos_base.Assert(targets != null, "null value: this.target_ids", null);
        tos_base.Assert(targets.Length <= 32767, "this.target_ids length out of range:", targets.Length);
        bw.Write((ushort)targets.Length);
        for (int i = 0; i < targets.Length; i++) {
            bw.Write(targets[i]);
        }
        bw.Write(sid);
    }
    public tos_fight_weapon_awaken_skill() {
    }
}
