/*
 * Decodes two ItemInfo records, from and then to, each as int32 ID, int32 cnt and float day,
 * followed by the uint sid, for a fixed 28 bytes.
 */
using System.IO;

internal class toc_player_item_transform : toc_base {
    public ItemInfo from;
    public ItemInfo to;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "item_transform"; }
    }
    public override string Name {
        get { return "toc_player_item_transform"; }
    }
    public override int Id {
        get { return 131206; }
    }
    public override void Load(BinaryReader br) {
        from = new ItemInfo();
        from.ID = br.ReadInt32();
        from.cnt = br.ReadInt32();
        from.day = br.ReadSingle();
        // The second 12-byte record fills to, so swapping these blocks would swap the two items.
        to = new ItemInfo();
        to.ID = br.ReadInt32();
        to.cnt = br.ReadInt32();
        to.day = br.ReadSingle();
        sid = br.ReadUInt32();
    }
}
