/*
 * Declares p_timelimit_item and decodes a time-limited gift: an int32 gift_id, a ushort-counted
 * item list, an int32 second_left, then the uint sid.
 */
using System.IO;
public class p_timelimit_item {
    public string reward_id;
    public int buy;
    public int price;
}

internal class toc_player_timelimit_gift : toc_base {
    public int gift_id;
    public p_timelimit_item[] item_list;
    public int second_left;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "timelimit_gift"; }
    }
    public override string Name {
        get { return "toc_player_timelimit_gift"; }
    }
    public override int Id {
        get { return 131216; }
    }
    public override void Load(BinaryReader br) {
        gift_id = br.ReadInt32();
        int ary1c2 = br.ReadUInt16();
        p_timelimit_item[] ary1 = new p_timelimit_item[ary1c2];
        for (int idx2 = 0; idx2 < ary1c2; idx2++) {
            p_timelimit_item e3 = new p_timelimit_item();
            // Each item reads reward_id through LoadString, then int32 buy and int32 price.
            // reward_id is a string here, while ItemInfo uses an int ID.
            e3.reward_id = LoadString(br);
            e3.buy = br.ReadInt32();
            e3.price = br.ReadInt32();
            ary1[idx2] = e3;
        }
        this.item_list = ary1;
        // second_left follows the list, so its position depends on every reward_id string before
        // it.
        second_left = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
