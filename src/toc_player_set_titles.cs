/*
 * Decodes the title list under the same Id (131212) that tos_player_set_titles writes. The layout
 * is a ushort count, then per entry a string title, int32 cnt and int32 type, then the uint sid.
 */
using System.IO;

internal class toc_player_set_titles : toc_base {
    public p_title_info[] titles;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "set_titles"; }
    }
    public override string Name {
        get { return "toc_player_set_titles"; }
    }
    public override int Id {
        get { return 131212; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        p_title_info[] ary1 = new p_title_info[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            p_title_info e3 = new p_title_info();
            // title has variable length, so entry sizes differ and offsets cannot be worked out
            // from the count alone.
            e3.title = LoadString(br);
            e3.cnt = br.ReadInt32();
            e3.type = br.ReadInt32();
            ary1[idx2] = e3;
        }
        this.titles = ary1;
        sid = br.ReadUInt32();
    }
}
