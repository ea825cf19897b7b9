/*
 * Decodes the foundation list: a ushort count, then an int32 foundation_id and a bool per entry,
 * then the uint sid.
 */
using System.IO;
public class p_foundation_info {
    public int foundation_id;
    public bool rewarded;
}
internal class toc_player_foundation_data : toc_base {
    public p_foundation_info[] data;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "foundation_data"; }
    }
    public override string Name {
        get { return "toc_player_foundation_data"; }
    }
    public override int Id {
        get { return 131219; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        p_foundation_info[] ary1 = new p_foundation_info[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            p_foundation_info e3 = new p_foundation_info();
            e3.foundation_id = br.ReadInt32();
            // ReadBoolean consumes one byte, so each entry is 5 bytes, and a count of 3 means 15
            // bytes of entries before the sid.
            e3.rewarded = br.ReadBoolean();
            ary1[idx2] = e3;
        }
        this.data = ary1;
        sid = br.ReadUInt32();
    }
}
