
/// <summary>
/// Decodes the score fight message into an array of actor id and score pairs, read from a
/// UInt16-prefixed list and followed by the trailing sid.
/// </summary>
internal class toc_fight_score : toc_base {
    public p_king_score[] list;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "score";
        }
    }
    public override string Name {
        get {
            return "toc_fight_score";
        }
    }
    public override int Id {
        get {
            return 262213;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        // Each entry is 8 bytes; a count of 0 leaves list as an empty array, not null.
        int count = br.ReadUInt16();
        p_king_score[] scores = new p_king_score[count];
        for (int i = 0; i < count; i++) {
            p_king_score score = new p_king_score();
            score.actor_id = br.ReadInt32();
            score.score = br.ReadInt32();
            scores[i] = score;
        }
        list = scores;
        sid = br.ReadUInt32();
    }
    public toc_fight_score() {
    }
}
