/*
 * Reads a player message from a binary stream. It reads three length-prefixed arrays in fixed
 * order: items, then positions, then colors. A trailing uint sid comes last. Each count is a
 * 16-bit unsigned value, so an array holds 0 to 65535 entries, and a zero count gives an empty
 * array rather than null.
 */
using System.IO;

internal class toc_player_flop_reward : toc_base {
    public ItemInfo[] item_list;
    public int[] pos_list;
    public int[] color_list;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "flop_reward"; }
    }
    public override string Name {
        get { return "toc_player_flop_reward"; }
    }
    public override int Id {
        get { return 131207; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        ItemInfo[] ary1 = new ItemInfo[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            ItemInfo e3 = new ItemInfo();
            // Each ItemInfo takes 12 bytes: two int32 values and then a 32-bit float, read in this
            // order.
            e3.ID = br.ReadInt32();
            e3.cnt = br.ReadInt32();
            e3.day = br.ReadSingle();
            ary1[idx2] = e3;
        }
        this.item_list = ary1;
        int ary2c2 = br.ReadUInt16();
        int[] ary2 = new int[ary2c2];
        for (int idx2 = 0; idx2 < ary2c2; idx2++) {
            ary2[idx2] = br.ReadInt32();
        }
        this.pos_list = ary2;
        int ary3c2 = br.ReadUInt16();
        int[] ary3 = new int[ary3c2];
        for (int idx2 = 0; idx2 < ary3c2; idx2++) {
            ary3[idx2] = br.ReadInt32();
        }
        this.color_list = ary3;
        sid = br.ReadUInt32();
    }
}
