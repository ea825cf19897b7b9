
/// <summary>
/// Decodes the select_equip fight message into an array of bags. Each bag is a group id, a fixed
/// block of eight Int32 equipment slots read in a set order, and a UInt16-prefixed list of part and
/// decoration pairs; the trailing sid comes after the last bag.
/// </summary>
internal class toc_fight_select_equip : toc_base {
    public p_bag[] list;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "select_equip";
        }
    }
    public override string Name {
        get {
            return "toc_fight_select_equip";
        }
    }
    public override int Id {
        get {
            return 262224;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        int bagCount = br.ReadUInt16();
        p_bag[] bags = new p_bag[bagCount];
        for (int i = 0; i < bagCount; i++) {
            p_bag bag = new p_bag();
            bag.group_id = br.ReadInt32();
            // The eight slots have no count prefix, so their order from WEAPON1 to FLASHBOMB is
            // the wire order and must not be rearranged.
            p_group_equip_list equipList = new p_group_equip_list();
            equipList.WEAPON1 = br.ReadInt32();
            equipList.WEAPON2 = br.ReadInt32();
            equipList.HELMET = br.ReadInt32();
            equipList.ARMOR = br.ReadInt32();
            equipList.BOOTS = br.ReadInt32();
            equipList.DAGGER = br.ReadInt32();
            equipList.GRENADE = br.ReadInt32();
            equipList.FLASHBOMB = br.ReadInt32();
            bag.equip_list = equipList;
            // The decoration count sits after the slot block, so each bag spans 4 + 32 + 2 + 8n
            // bytes; with 2 decorations that is 54 bytes.
            int decorationCount = br.ReadUInt16();
            p_group_decoration[] decorations = new p_group_decoration[decorationCount];
            for (int j = 0; j < decorationCount; j++) {
                p_group_decoration decoration = new p_group_decoration();
                decoration.part = br.ReadInt32();
                decoration.decoration = br.ReadInt32();
                decorations[j] = decoration;
            }
            bag.decorations = decorations;
            bags[i] = bag;
        }
        list = bags;
        sid = br.ReadUInt32();
    }
    public toc_fight_select_equip() {
    }
}
