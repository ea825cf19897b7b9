/*
 * Decodes one p_phased_purchase_item as five consecutive int32 fields, 20 bytes in all, followed
 * by the uint sid.
 */
using System.IO;

internal class toc_player_phased_item_new : toc_base {
    public p_phased_purchase_item item;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "phased_item_new"; }
    }
    public override string Name {
        get { return "toc_player_phased_item_new"; }
    }
    public override int Id {
        get { return 131226; }
    }
    public override void Load(BinaryReader br) {
        // Field order matches the entries read by toc_player_phased_purchase_data and
        // toc_player_phased_item_update.
        item = new p_phased_purchase_item();
        item.item_id = br.ReadInt32();
        item.item_uid = br.ReadInt32();
        item.phased_number = br.ReadInt32();
        item.total_phased_number = br.ReadInt32();
        item.mall_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
