/*
 * Decodes hero card data: a ushort-counted array of int32 pairs (hero_type, end_time), then one
 * int32 reward_time, then the uint sid.
 */
using System.IO;

internal class toc_player_hero_card_data : toc_base {
    public p_hero_card_info[] cards;
    public int reward_time;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "hero_card_data"; }
    }
    public override string Name {
        get { return "toc_player_hero_card_data"; }
    }
    public override int Id {
        get { return 131210; }
    }
    public override void Load(BinaryReader br) {
        int ary1c2 = br.ReadUInt16();
        p_hero_card_info[] ary1 = new p_hero_card_info[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            p_hero_card_info e3 = new p_hero_card_info();
            e3.hero_type = br.ReadInt32();
            e3.end_time = br.ReadInt32();
            ary1[idx2] = e3;
        }
        this.cards = ary1;
        // reward_time comes after the whole array, so its offset depends on the count: 2 + 8 ×
        // count bytes from the start.
        this.reward_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
