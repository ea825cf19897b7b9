/*
 * Decodes one phased purchase entry with the same 20-byte layout as toc_player_phased_item_new.
 * Only Key, Name and Id (131225 instead of 131226) differ.
 */
using System.IO;

internal class toc_player_phased_item_update : toc_base {
    public p_phased_purchase_item item;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "phased_item_update"; }
    }
    public override string Name {
        get { return "toc_player_phased_item_update"; }
    }
    public override int Id {
        get { return 131225; }
    }
    public override void Load(BinaryReader br) {
        // A new object is built on each Load, so an item a caller kept from an earlier message is
        // not overwritten.
        item = new p_phased_purchase_item();
        item.item_id = br.ReadInt32();
        item.item_uid = br.ReadInt32();
        item.phased_number = br.ReadInt32();
        item.total_phased_number = br.ReadInt32();
        item.mall_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
