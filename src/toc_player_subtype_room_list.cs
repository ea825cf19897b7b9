/*
 * Decodes the rooms of one channel: an int32 channel, then the rooms through the static LoadRooms
 * helper, then the uint sid. LoadRooms reads a ushort count and then nineteen fields per room in
 * fixed order, mixing int32, int64, bool and LoadString values. The sender's field sequence must
 * match exactly, or every later field and the sid are misread.
 */
using System.IO;

internal class toc_player_subtype_room_list : toc_base {
    public int channel;
    public p_room_info[] list;
    public override string Typ {
        get { return "player"; }
    }
    public override string Key {
        get { return "subtype_room_list"; }
    }
    public override string Name {
        get { return "toc_player_subtype_room_list"; }
    }
    public override int Id {
        get { return 131213; }
    }
    public override void Load(BinaryReader br) {
        channel = br.ReadInt32();
        // channel must be read first, because LoadRooms expects the stream to be positioned at the
        // room count.
        this.list = LoadRooms(br);
        sid = br.ReadUInt32();
    }

    /// <summary>The room list as toc_player_room_list reads it too: a ushort count, then the rooms.</summary>
    internal static p_room_info[] LoadRooms(BinaryReader br) {
        int ary4c2 = br.ReadUInt16();
        p_room_info[] ary4 = new p_room_info[ary4c2];
        for (int idx2 = 0; idx2 < ary4c2; idx2++) {
            p_room_info e3 = new p_room_info();
            e3.id = br.ReadInt32();
            e3.name = LoadString(br);
            // leader_id is the only 64-bit field and takes eight bytes.
            e3.leader_id = br.ReadInt64();
            e3.leader = LoadString(br);
            e3.leader_hero = br.ReadInt32();
            e3.leader_device = LoadString(br);
            e3.map = br.ReadInt32();
            e3.rule = LoadString(br);
            e3.player_count = br.ReadInt32();
            e3.max_player = br.ReadInt32();
            e3.spectators_count = br.ReadInt32();
            // Each bool here, fight and password, takes one byte.
            e3.fight = br.ReadBoolean();
            e3.password = br.ReadBoolean();
            e3.cur_round = br.ReadInt32();
            e3.max_round = br.ReadInt32();
            e3.level = br.ReadInt32();
            e3.state = br.ReadInt32();
            e3.level_limit = br.ReadInt32();
            e3.vip_level = br.ReadInt32();
            ary4[idx2] = e3;
        }
        return ary4;
    }
}
