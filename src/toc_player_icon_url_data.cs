/*
 * Decodes a ushort-counted list of strings read through LoadString, then an int32 cur_index, then
 * the uint sid.
 */
using System.IO;

internal class toc_player_icon_url_data : toc_base {
    public string[] url_list;
    public int cur_index;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "icon_url_data"; }
    }
    public override string Name {
        get { return "toc_player_icon_url_data"; }
    }
    public override int Id {
        get { return 131229; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        string[] ary1 = new string[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            ary1[idx2] = LoadString(br);
        }
        this.url_list = ary1;
        // cur_index is stored as read, and Load does not compare it with the length of url_list.
        cur_index = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
