/*
 * Decodes the accessories of one weapon: an int32 weapon, then a ushort count of accessory
 * entries, then the uint sid. Each entry holds an int32 pos, an int32 item_id and its own
 * ushort-counted int32 values.
 */
using System.IO;

internal class toc_player_weapon_accessories : toc_base {
    public int weapon;
    public accessory[] accessories;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "weapon_accessories"; }
    }
    public override string Name {
        get { return "toc_player_weapon_accessories"; }
    }
    public override int Id {
        get { return 131223; }
    }
    public override void Load(BinaryReader br) {
        this.weapon = br.ReadInt32();
        int ary2c2 = br.ReadUInt16();
        accessory[] ary2 = new accessory[ary2c2];
        for (int idx2 = 0; idx2 < ary2c2; idx2++) {
            accessory e3 = new accessory();
            e3.pos = br.ReadInt32();
            e3.item_id = br.ReadInt32();
            // Each accessory carries its own count, so one with 0 values takes 10 bytes and one
            // with 3 values takes 22.
            int ary1c4 = br.ReadUInt16();
            int[] ary1 = new int[ary1c4];
            for (int idx4 = 0; idx4 < ary1c4; idx4++) {
                ary1[idx4] = br.ReadInt32();
            }
            e3.accessory_values = ary1;
            ary2[idx2] = e3;
        }
        this.accessories = ary2;
        sid = br.ReadUInt32();
    }
}
