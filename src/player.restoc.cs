/*
 * Carries player messages. The tos_ classes write fields in Save, the toc_ classes read them back
 * in Load, and each request and its reply share a Key and Id. Several pairs carry nothing but the
 * trailing UInt32 sid, so those requests are four bytes and those replies read four bytes. Two
 * replies add a single state byte before sid. The paged block-list reply is the only deep
 * structure, nesting two counted arrays inside each friend entry.
 */
using System;
using System.IO;

/// <summary>
/// Reads three Int32 paging values and then a counted list. The list size comes from its own UInt16
/// prefix, not from count, so the two are separate values in the stream.
/// </summary>
class toc_player_black_data_by_page : toc_base
{
    public int page;
    public int start;
    public int count;
    public p_friend_data[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "black_data_by_page"; } }
    public override string Name { get { return "toc_player_black_data_by_page"; } }
    public override int Id { get { return 131255; } }

    public override void Load(BinaryReader br)
    {
        // page
        this.page = br.ReadInt32();
        // start
        this.start = br.ReadInt32();
        // count
        this.count = br.ReadInt32();
        // list
        {
            // A page with no entries still carries the two-byte prefix and leaves list as an empty
            // array rather than null.
            int ary1_length = br.ReadUInt16();
            p_friend_data[] ary1_v = new p_friend_data[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
            // Each p_friend_data is read as an Int64 id, a name string, twelve Int32 fields, a
            // bool, an Int32 logout_time and then two counted arrays. Any change to that order
            // misaligns every later entry and the final sid.
            p_friend_data ary1_v_ai = new p_friend_data();
            // id
            ary1_v_ai.id = br.ReadInt64();
            // name
            ary1_v_ai.name = LoadString(br);
            // sex
            ary1_v_ai.sex = br.ReadInt32();
            // icon
            ary1_v_ai.icon = br.ReadInt32();
            // honor
            ary1_v_ai.honor = br.ReadInt32();
            // vip_level
            ary1_v_ai.vip_level = br.ReadInt32();
            // level
            ary1_v_ai.level = br.ReadInt32();
            // handle
            ary1_v_ai.handle = br.ReadInt32();
            // channel
            ary1_v_ai.channel = br.ReadInt32();
            // room
            ary1_v_ai.room = br.ReadInt32();
            // team
            ary1_v_ai.team = br.ReadInt32();
            // mvp
            ary1_v_ai.mvp = br.ReadInt32();
            // gold_ace
            ary1_v_ai.gold_ace = br.ReadInt32();
            // silver_ace
            ary1_v_ai.silver_ace = br.ReadInt32();
            // fight
            ary1_v_ai.fight = br.ReadBoolean();
            // logout_time
            ary1_v_ai.logout_time = br.ReadInt32();
            // hero_cards
            {
                // hero_cards entries are two Int32 values, 8 bytes each, so three cards take 2 +
                // 24 = 26 bytes.
                int ary2_length = br.ReadUInt16();
                p_hero_card_info[] ary2_v = new p_hero_card_info[ary2_length];
                for (int ary2_idx = 0; ary2_idx < ary2_length; ary2_idx++) {
                p_hero_card_info ary2_v_ai = new p_hero_card_info();
                // hero_type
                ary2_v_ai.hero_type = br.ReadInt32();
                // end_time
                ary2_v_ai.end_time = br.ReadInt32();
                ary2_v[ary2_idx] = ary2_v_ai;
                }
                ary1_v_ai.hero_cards = ary2_v;
            }
            // set_titles
            {
                // set_titles entries start with a string, so their byte size depends on LoadString
                // and cannot be computed from the count alone.
                int ary2_length = br.ReadUInt16();
                p_title_info[] ary2_v = new p_title_info[ary2_length];
                for (int ary2_idx = 0; ary2_idx < ary2_length; ary2_idx++) {
                p_title_info ary2_v_ai = new p_title_info();
                // title
                ary2_v_ai.title = LoadString(br);
                // cnt
                ary2_v_ai.cnt = br.ReadInt32();
                // type
                ary2_v_ai.type = br.ReadInt32();
                ary2_v[ary2_idx] = ary2_v_ai;
                }
                ary1_v_ai.set_titles = ary2_v;
            }
            // Entries are stored only after both nested arrays are read, so each slot holds a
            // fully populated record.
            ary1_v[ary1_idx] = ary1_v_ai;
            }
            this.list = ary1_v;
        }
        // sid
        this.sid = br.ReadUInt32();
    }
}
/// <summary>
/// Request with no fields of its own. Save writes only sid, four bytes.
/// </summary>
class tos_player_vip_weekly_gift_state : tos_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "vip_weekly_gift_state"; } }
    public override string Name { get { return "tos_player_vip_weekly_gift_state"; } }
    public override int Id { get { return 131256; } }

    public override void Save(BinaryWriter bw) {
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Reply to the request above under the same Id. A single state byte precedes sid.
/// </summary>
class toc_player_vip_weekly_gift_state : toc_base
{
    public byte state;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "vip_weekly_gift_state"; } }
    public override string Name { get { return "toc_player_vip_weekly_gift_state"; } }
    public override int Id { get { return 131256; } }

    public override void Load(BinaryReader br)
    {
        // state
        this.state = br.ReadByte();

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// Another payload-free request. Its only wire content is sid.
/// </summary>
class tos_player_vip_get_weekly_gift : tos_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "vip_get_weekly_gift"; } }
    public override string Name { get { return "tos_player_vip_get_weekly_gift"; } }
    public override int Id { get { return 131257; } }

    public override void Save(BinaryWriter bw) {
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// The reply carries no payload beyond sid, so Load consumes exactly four bytes.
/// </summary>
class toc_player_vip_get_weekly_gift : toc_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "vip_get_weekly_gift"; } }
    public override string Name { get { return "toc_player_vip_get_weekly_gift"; } }
    public override int Id { get { return 131257; } }

    public override void Load(BinaryReader br)
    {

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// The only request in this file with a payload. account is written by SaveString before sid, so
/// the message length varies with the account string.
/// </summary>
class tos_player_bind_account : tos_base
{
    public string account;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account"; } }
    public override string Name { get { return "tos_player_bind_account"; } }
    public override int Id { get { return 131258; } }

    public override void Save(BinaryWriter bw) {
        // account
        tos_base.SaveString(bw, this.account);

        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// The reply has no fields, and Load reads sid alone.
/// </summary>
class toc_player_bind_account : toc_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account"; } }
    public override string Name { get { return "toc_player_bind_account"; } }
    public override int Id { get { return 131258; } }

    public override void Load(BinaryReader br)
    {

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// Request that carries nothing but sid.
/// </summary>
class tos_player_bind_account_reward : tos_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account_reward"; } }
    public override string Name { get { return "tos_player_bind_account_reward"; } }
    public override int Id { get { return 131259; } }

    public override void Save(BinaryWriter bw) {
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Empty reply whose Load reads four bytes for sid.
/// </summary>
class toc_player_bind_account_reward : toc_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account_reward"; } }
    public override string Name { get { return "toc_player_bind_account_reward"; } }
    public override int Id { get { return 131259; } }

    public override void Load(BinaryReader br)
    {

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// Query request with no payload beyond sid.
/// </summary>
class tos_player_bind_account_query_rewarded : tos_base
{

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account_query_rewarded"; } }
    public override string Name { get { return "tos_player_bind_account_query_rewarded"; } }
    public override int Id { get { return 131260; } }

    public override void Save(BinaryWriter bw) {
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Same shape as toc_player_vip_weekly_gift_state: one state byte, then sid.
/// </summary>
class toc_player_bind_account_query_rewarded : toc_base
{
    public byte state;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "bind_account_query_rewarded"; } }
    public override string Name { get { return "toc_player_bind_account_query_rewarded"; } }
    public override int Id { get { return 131260; } }

    public override void Load(BinaryReader br)
    {
        // state
        this.state = br.ReadByte();

        // sid
        this.sid = br.ReadUInt32();
    }

}
