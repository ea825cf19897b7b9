/*
 * Declares p_phased_purchase_item, the record shared by the phased item messages, and decodes a
 * full list of them. The list is a ushort count, then that many records of five int32 fields each,
 * then the uint sid. With a count of 2 the records take 40 bytes, so the sid starts at byte offset
 * 42.
 */
using System.IO;
public class p_phased_purchase_item {
    public int item_id;
    public int item_uid;
    public int phased_number;
    public int total_phased_number;
    public int mall_id;
}
internal class toc_player_phased_purchase_data : toc_base {
    public p_phased_purchase_item[] phased_purchase_list;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "phased_purchase_data"; }
    }
    public override string Name {
        get { return "toc_player_phased_purchase_data"; }
    }
    public override int Id {
        get { return 131224; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        p_phased_purchase_item[] ary1 = new p_phased_purchase_item[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            p_phased_purchase_item e3 = new p_phased_purchase_item();
            // Fields are read in declaration order: item_id, item_uid, phased_number,
            // total_phased_number, mall_id.
            e3.item_id = br.ReadInt32();
            e3.item_uid = br.ReadInt32();
            e3.phased_number = br.ReadInt32();
            e3.total_phased_number = br.ReadInt32();
            e3.mall_id = br.ReadInt32();
            ary1[idx2] = e3;
        }
        this.phased_purchase_list = ary1;
        sid = br.ReadUInt32();
    }
}
