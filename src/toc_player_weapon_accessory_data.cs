/*
 * Declares p_weapon_accessory_info and decodes weapons with their accessories, three levels deep.
 * It reads a ushort count of weapons, then per weapon an int32 id and a ushort count of
 * accessories. Per accessory it reads an int32 pos, an int32 item_id and a ushort-counted int32
 * array, the same layout toc_player_weapon_accessories reads. The uint sid follows the outer list.
 */
using System.IO;
public class p_weapon_accessory_info {
    public int weapon;
    public accessory[] accessories;
}
internal class toc_player_weapon_accessory_data : toc_base {
    public p_weapon_accessory_info[] list;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "weapon_accessory_data"; }
    }
    public override string Name {
        get { return "toc_player_weapon_accessory_data"; }
    }
    public override int Id {
        get { return 131222; }
    }
    public override void Load(BinaryReader br) {
        int ary2c2 = br.ReadUInt16();
        p_weapon_accessory_info[] ary2 = new p_weapon_accessory_info[ary2c2];
        for (int idx2 = 0; idx2 < ary2c2; idx2++) {
            p_weapon_accessory_info e3 = new p_weapon_accessory_info();
            e3.weapon = br.ReadInt32();
            // Each level reads its count before its entries, so a weapon with no accessories takes
            // 6 bytes: 4 for the id and 2 for the zero count.
            int ary1c4 = br.ReadUInt16();
            accessory[] ary1 = new accessory[ary1c4];
            for (int idx4 = 0; idx4 < ary1c4; idx4++) {
                accessory e5 = new accessory();
                e5.pos = br.ReadInt32();
                e5.item_id = br.ReadInt32();
                // The innermost values use their own count, so accessories may hold different
                // numbers of values.
                int ary3c6 = br.ReadUInt16();
                int[] ary3 = new int[ary3c6];
                for (int idx6 = 0; idx6 < ary3c6; idx6++) {
                    ary3[idx6] = br.ReadInt32();
                }
                e5.accessory_values = ary3;
                ary1[idx4] = e5;
            }
            e3.accessories = ary1;
            ary2[idx2] = e3;
        }
        this.list = ary2;
        sid = br.ReadUInt32();
    }
}
