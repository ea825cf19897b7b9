/*
 * Encodes the client's title list under Id 131212, in the layout toc_player_set_titles reads: a
 * ushort count, then per title a string and two int32 values, then sid.
 */
using System.IO;

internal class tos_player_set_titles : tos_base {
    public p_title_info[] titles;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "set_titles"; }
    }
    public override string Name {
        get { return "tos_player_set_titles"; }
    }
    public override int Id {
        get { return 131212; }
    }
    public override void Save(BinaryWriter bw) {
        p_title_info[] ary1 = this.titles;
        Assert(ary1 != null, "null value: this.titles", null);
        // The count is written as a ushort, but this check caps it at 32767, so a 40000-entry
        // array is rejected even though 40000 fits in 16 bits.
        Assert(ary1.Length <= 32767, "this.titles length out of range:", ary1.Length);
        bw.Write((ushort)ary1.Length);
        for (int idx2 = 0; idx2 < ary1.Length; idx2++) {
            p_title_info ary1e3 = ary1[idx2];
            // Each entry is checked for null before any of its fields are written.
            Assert(ary1e3 !=null, "null value: ary1[idx2]", null);
            SaveString(bw, ary1e3.title);
            bw.Write(ary1e3.cnt);
            bw.Write(ary1e3.type);
        }
        bw.Write(sid);
    }
}
