/*
 * Decodes a lottery display message: an int32 type, then two ushort-counted string arrays,
 * lucky_list before recent_list, then the uint sid.
 */
using System.IO;

internal class toc_player_new_lottery_show : toc_base {
    public int type;
    public string[] lucky_list;
    public string[] recent_list;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "new_lottery_show"; }
    }
    public override string Name {
        get { return "toc_player_new_lottery_show"; }
    }
    public override int Id {
        get { return 131208; }
    }
    public override void Load(BinaryReader br) {
        this.type = br.ReadInt32();
        int ary1c2 = br.ReadUInt16();
        string[] ary1 = new string[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            ary1[idx2] = LoadString(br);
        }
        this.lucky_list = ary1;
        // The second count is read only after every lucky_list string, so the string format read
        // by LoadString decides where it starts.
        int ary2c2 = br.ReadUInt16();
        string[] ary2 = new string[ary2c2];
        for (int idx2 = 0; idx2 < ary2c2; idx2++) {
            ary2[idx2] = LoadString(br);
        }
        this.recent_list = ary2;
        sid = br.ReadUInt32();
    }
}
