/*
 * Decodes messages in the "player" group from a binary stream into typed objects, and encodes one
 * outgoing request. Each toc_ class overrides Load to read its fields from a BinaryReader in a
 * fixed order. Each list is preceded by an unsigned 16-bit count, strings go through the inherited
 * LoadString, and every message ends with a 32-bit sid. The single tos_ class does the reverse in
 * Save with a BinaryWriter. Four of the messages read the same friend record layout, including its
 * two nested lists, so a change to that record must be made in all four copies.
 */
using System.IO;


// 通用事件格式
public  class  p_event
{
	/// <summary>
	/// On the wire a p_event is exactly 12 bytes: three little-endian Int32 values in the order id,
	/// status, extend, with no count or padding.
	/// </summary>
	public  int  id;  //事件kind 1抽奖 2排行榜 
	public  int  status; //参加状态 
	public  int  extend; //附带信息 例如抽奖剩余次数扩展
}

//通用事件格式列表
class toc_player_event_list : toc_base {
	/// <summary>
	/// Load replaces both arrays. A zero count gives a zero-length array rather than null, so
	/// callers can iterate without a null check after a successful Load.
	/// </summary>
	public p_event[] events;
	public ItemInfo[] items;
	public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "event_list";
		}
	}
	public override string Name {
		get {
			return "toc_player_event_list";
		}
	}
	public override int Id {
		get {
			return 131146;
		}
	}
	/// <summary>
	/// Reads the events list, then the items list, then sid, with no separators. For example, 2
	/// events and 1 item take 2 + 24 + 2 + 12 + 4 = 44 bytes. A stream that ends early makes
	/// BinaryReader throw EndOfStreamException.
	/// </summary>
	public override void Load(BinaryReader br) {
		// ReadUInt16 limits the list to 0..65535 entries. The value is widened to int so it can
		// size the array and bound the loop.
		int _events_len = br.ReadUInt16();
		p_event[] _events = new p_event[_events_len];
		for (int _events_i = 0; _events_i < _events_len; _events_i++) {
			p_event _events_item;
			_events_item = new p_event();
			// These three reads must stay in this order; swapping any two would shift every later
			// value in the message.
			_events_item.id = br.ReadInt32();
			_events_item.status = br.ReadInt32();
			_events_item.extend = br.ReadInt32();
			_events[_events_i] = _events_item;
		}
		// events is assigned before items are read, so if the item reads throw, events already
		// holds the new data while items keeps its previous value.
		events = _events;
		// The item count follows directly after the last event's extend field.
		int _items_len = br.ReadUInt16();
		ItemInfo[] _items = new ItemInfo[_items_len];
		for (int _items_i = 0; _items_i < _items_len; _items_i++) {
			ItemInfo _items_item;
			_items_item = new ItemInfo();
			_items_item.ID = br.ReadInt32();
			_items_item.cnt = br.ReadInt32();
			// day is read as a 4-byte single-precision float, so each item entry is 4 + 4 + 4 = 12
			// bytes, the same size as an event.
			_items_item.day = br.ReadSingle();
			_items[_items_i] = _items_item;
		}
		items = _items;
		// sid is always the final field, read only after every list has been consumed.
		this.sid = br.ReadUInt32();
	}
}

/// <summary>
///  推荐好友
/// </summary>
class toc_player_friend_rcmnd_list : toc_base
{
	/// <summary>
	/// Holds one p_friend_data per entry, decoded by Load in stream order; an empty list gives a
	/// zero-length array.
	/// </summary>
	public p_friend_data[] list;//	list  	好友列表
    public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "friend_rcmnd_list";
		}
	}
	public override string Name {
		get {
			return "toc_player_friend_rcmnd_list";
		}
	}
	public override int Id {
		get {
			return 131149;
		}
	}
	/// <summary>
	/// Each friend record is an 8-byte id, a LoadString name, twelve Int32 fields, a 1-byte fight
	/// flag, an Int32 logout_time, then the hero_cards and set_titles lists. Excluding the name and
	/// both lists, that fixed part is 61 bytes.
	/// </summary>
	public override void Load(BinaryReader br) {
		int _list_len = br.ReadUInt16();
        p_friend_data[] _list = new p_friend_data[_list_len];
        for (int _list_i = 0; _list_i < _list_len; _list_i++)
        {
            p_friend_data _list_item;
            _list_item = new p_friend_data();
            // id is the only 64-bit field in the record; reading it as Int32 would misalign
            // everything after it.
            _list_item.id = br.ReadInt64();
            _list_item.name = LoadString(br);
            _list_item.sex = br.ReadInt32();
            _list_item.icon = br.ReadInt32();
            _list_item.honor = br.ReadInt32();
            _list_item.vip_level = br.ReadInt32();
            _list_item.level = br.ReadInt32();
            _list_item.handle = br.ReadInt32();
            _list_item.channel = br.ReadInt32();
            _list_item.room = br.ReadInt32();
            _list_item.team = br.ReadInt32();
            _list_item.mvp = br.ReadInt32();
            _list_item.gold_ace = br.ReadInt32();
            _list_item.silver_ace = br.ReadInt32();
            // ReadBoolean consumes one byte and returns true for any nonzero value.
            _list_item.fight = br.ReadBoolean();
            _list_item.logout_time = br.ReadInt32();
            // The nested hero card count is read per friend, so each record carries its own list.
            // For example, 3 cards take 2 + 3 × 8 = 26 bytes.
            int __hero_cards_len = br.ReadUInt16();
            p_hero_card_info[] __hero_cards = new p_hero_card_info[__hero_cards_len];
            for (int __hero_cards_i = 0; __hero_cards_i < __hero_cards_len; __hero_cards_i++)
            {
                p_hero_card_info __hero_cards_item;
                __hero_cards_item = new p_hero_card_info();
                __hero_cards_item.hero_type = br.ReadInt32();
                __hero_cards_item.end_time = br.ReadInt32();
                __hero_cards[__hero_cards_i] = __hero_cards_item;
            }
            _list_item.hero_cards = __hero_cards;
            // The titles list comes right after the hero cards. Because each title starts with a
            // LoadString value, title entries have no fixed size.
            int __set_titles_len = br.ReadUInt16();
            p_title_info[] __set_titles = new p_title_info[__set_titles_len];
            for (int __set_titles_i = 0; __set_titles_i < __set_titles_len; __set_titles_i++)
            {
                p_title_info __set_titles_item;
                __set_titles_item = new p_title_info();
                __set_titles_item.title = LoadString(br);
                __set_titles_item.cnt = br.ReadInt32();
                __set_titles_item.type = br.ReadInt32();
                __set_titles[__set_titles_i] = __set_titles_item;
            }
            _list_item.set_titles = __set_titles;
            _list[_list_i] = _list_item;
        }
		this.list = _list;
		// sid follows the last friend record.
		this.sid = br.ReadUInt32();
	}
}

/// <summary>
///  ALL朋友数据
/// </summary>
class toc_player_friend_data : toc_base
{
	/// <summary>
	/// The three arrays are filled by Load in this order (friends, fans, blacklist), each with the
	/// same per-record layout.
	/// </summary>
	public p_friend_data[] friend_list;//friend_list	好友列表p_friend_data	list
    public p_friend_data[] fans_list;//fans_list 粉丝列表p_friend_data	list
    public p_friend_data[] black_list;//black_list黑名单列表p_friend_data	list
    public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "friend_data";
		}
	}
	public override string Name {
		get {
			return "toc_player_friend_data";
		}
	}
	public override int Id {
		get {
			return 131150;
		}
	}
	/// <summary>
	/// Reads three counted friend lists back to back, then sid. Each record uses the same field
	/// sequence as the recommended-friend message; the three loops differ only in which array they
	/// fill.
	/// </summary>
	public override void Load(BinaryReader br) {
		int _friend_list_len = br.ReadUInt16();
        p_friend_data[] _friend_list = new p_friend_data[_friend_list_len];
        for (int _friend_list_i = 0; _friend_list_i < _friend_list_len; _friend_list_i++)
        {
            p_friend_data _friend_list_item;
            _friend_list_item = new p_friend_data();
            _friend_list_item.id = br.ReadInt64();
            _friend_list_item.name = LoadString(br);
            _friend_list_item.sex = br.ReadInt32();
            _friend_list_item.icon = br.ReadInt32();
            _friend_list_item.honor = br.ReadInt32();
            _friend_list_item.vip_level = br.ReadInt32();
            _friend_list_item.level = br.ReadInt32();
            _friend_list_item.handle = br.ReadInt32();
            _friend_list_item.channel = br.ReadInt32();
            _friend_list_item.room = br.ReadInt32();
            _friend_list_item.team = br.ReadInt32();
            _friend_list_item.mvp = br.ReadInt32();
            _friend_list_item.gold_ace = br.ReadInt32();
            _friend_list_item.silver_ace = br.ReadInt32();
            _friend_list_item.fight = br.ReadBoolean();
            _friend_list_item.logout_time = br.ReadInt32();
            int __hero_cards_len = br.ReadUInt16();
            p_hero_card_info[] __hero_cards = new p_hero_card_info[__hero_cards_len];
            for (int __hero_cards_i = 0; __hero_cards_i < __hero_cards_len; __hero_cards_i++)
            {
                p_hero_card_info __hero_cards_item;
                __hero_cards_item = new p_hero_card_info();
                __hero_cards_item.hero_type = br.ReadInt32();
                __hero_cards_item.end_time = br.ReadInt32();
                __hero_cards[__hero_cards_i] = __hero_cards_item;
            }
            _friend_list_item.hero_cards = __hero_cards;
            int __set_titles_len = br.ReadUInt16();
            p_title_info[] __set_titles = new p_title_info[__set_titles_len];
            for (int __set_titles_i = 0; __set_titles_i < __set_titles_len; __set_titles_i++)
            {
                p_title_info __set_titles_item;
                __set_titles_item = new p_title_info();
                __set_titles_item.title = LoadString(br);
                __set_titles_item.cnt = br.ReadInt32();
                __set_titles_item.type = br.ReadInt32();
                __set_titles[__set_titles_i] = __set_titles_item;
            }
            _friend_list_item.set_titles = __set_titles;
            _friend_list[_friend_list_i] = _friend_list_item;
        }
		// friend_list is stored before the fans list is read, so a read failure later in the
		// message leaves friend_list updated and the other two arrays unchanged.
		this.friend_list = _friend_list;
		// The fans count begins immediately after the last set_titles entry of the last friend
		// record.
		int _fans_list_len = br.ReadUInt16();
        p_friend_data[] _fans_list = new p_friend_data[_fans_list_len];
        for (int _fans_list_i = 0; _fans_list_i < _fans_list_len; _fans_list_i++)
        {
            p_friend_data _fans_list_item;
            _fans_list_item = new p_friend_data();
            _fans_list_item.id = br.ReadInt64();
            _fans_list_item.name = LoadString(br);
            _fans_list_item.sex = br.ReadInt32();
            _fans_list_item.icon = br.ReadInt32();
            _fans_list_item.honor = br.ReadInt32();
            _fans_list_item.vip_level = br.ReadInt32();
            _fans_list_item.level = br.ReadInt32();
            _fans_list_item.handle = br.ReadInt32();
            _fans_list_item.channel = br.ReadInt32();
            _fans_list_item.room = br.ReadInt32();
            _fans_list_item.team = br.ReadInt32();
            _fans_list_item.mvp = br.ReadInt32();
            _fans_list_item.gold_ace = br.ReadInt32();
            _fans_list_item.silver_ace = br.ReadInt32();
            _fans_list_item.fight = br.ReadBoolean();
            _fans_list_item.logout_time = br.ReadInt32();
            int __hero_cards_len = br.ReadUInt16();
            p_hero_card_info[] __hero_cards = new p_hero_card_info[__hero_cards_len];
            for (int __hero_cards_i = 0; __hero_cards_i < __hero_cards_len; __hero_cards_i++)
            {
                p_hero_card_info __hero_cards_item;
                __hero_cards_item = new p_hero_card_info();
                __hero_cards_item.hero_type = br.ReadInt32();
                __hero_cards_item.end_time = br.ReadInt32();
                __hero_cards[__hero_cards_i] = __hero_cards_item;
            }
            _fans_list_item.hero_cards = __hero_cards;
            int __set_titles_len = br.ReadUInt16();
            p_title_info[] __set_titles = new p_title_info[__set_titles_len];
            for (int __set_titles_i = 0; __set_titles_i < __set_titles_len; __set_titles_i++)
            {
                p_title_info __set_titles_item;
                __set_titles_item = new p_title_info();
                __set_titles_item.title = LoadString(br);
                __set_titles_item.cnt = br.ReadInt32();
                __set_titles_item.type = br.ReadInt32();
                __set_titles[__set_titles_i] = __set_titles_item;
            }
            _fans_list_item.set_titles = __set_titles;
            _fans_list[_fans_list_i] = _fans_list_item;
        }
        this.fans_list = _fans_list;
		// The blacklist uses the same record layout and is the last list before sid.
		int _black_list_len = br.ReadUInt16();
        p_friend_data[] _black_list = new p_friend_data[_black_list_len];
        for (int _black_list_i = 0; _black_list_i < _black_list_len; _black_list_i++)
        {
            p_friend_data _black_list_item;
            _black_list_item = new p_friend_data();
            _black_list_item.id = br.ReadInt64();
            _black_list_item.name = LoadString(br);
            _black_list_item.sex = br.ReadInt32();
            _black_list_item.icon = br.ReadInt32();
            _black_list_item.honor = br.ReadInt32();
            _black_list_item.vip_level = br.ReadInt32();
            _black_list_item.level = br.ReadInt32();
            _black_list_item.handle = br.ReadInt32();
            _black_list_item.channel = br.ReadInt32();
            _black_list_item.room = br.ReadInt32();
            _black_list_item.team = br.ReadInt32();
            _black_list_item.mvp = br.ReadInt32();
            _black_list_item.gold_ace = br.ReadInt32();
            _black_list_item.silver_ace = br.ReadInt32();
            _black_list_item.fight = br.ReadBoolean();
            _black_list_item.logout_time = br.ReadInt32();
            int __hero_cards_len = br.ReadUInt16();
            p_hero_card_info[] __hero_cards = new p_hero_card_info[__hero_cards_len];
            for (int __hero_cards_i = 0; __hero_cards_i < __hero_cards_len; __hero_cards_i++)
            {
                p_hero_card_info __hero_cards_item;
                __hero_cards_item = new p_hero_card_info();
                __hero_cards_item.hero_type = br.ReadInt32();
                __hero_cards_item.end_time = br.ReadInt32();
                __hero_cards[__hero_cards_i] = __hero_cards_item;
            }
            _black_list_item.hero_cards = __hero_cards;
            int __set_titles_len = br.ReadUInt16();
            p_title_info[] __set_titles = new p_title_info[__set_titles_len];
            for (int __set_titles_i = 0; __set_titles_i < __set_titles_len; __set_titles_i++)
            {
                p_title_info __set_titles_item;
                __set_titles_item = new p_title_info();
                __set_titles_item.title = LoadString(br);
                __set_titles_item.cnt = br.ReadInt32();
                __set_titles_item.type = br.ReadInt32();
                __set_titles[__set_titles_i] = __set_titles_item;
            }
            _black_list_item.set_titles = __set_titles;
            _black_list[_black_list_i] = _black_list_item;
        }
		this.black_list = _black_list;
		// sid is read only after all three lists.
		this.sid = br.ReadUInt32();
	}
}


/// <summary>
///  好友消息
/// </summary>
class toc_player_friend_msg : toc_base
{
	/// <summary>
	/// Read first in Load via LoadString, before any friend fields.
	/// </summary>
	public string type;//	type玩家朋友btn哪	String	增加删除好友重置按钮用
	/// <summary>
	/// Holds exactly one record; after a successful Load it is never null.
	/// </summary>
	public p_friend_data friend_data;// friend_data 好友数据p_friend_data	friend	好友数据
    public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "friend_msg";
		}
	}
	public override string Name {
		get {
			return "toc_player_friend_msg";
		}
	}
	public override int Id {
		get {
			return 131151;
		}
	}
	/// <summary>
	/// Reads a string, then one friend record with no count prefix, then sid. Only the record's
	/// nested hero_cards and set_titles lists carry counts.
	/// </summary>
	public override void Load(BinaryReader br) {
		this.type = LoadString(br);
		// Unlike the list messages, the record is decoded directly into a single object because
		// only one is sent.
		p_friend_data _friend_data = new p_friend_data();
        _friend_data.id = br.ReadInt64();
        _friend_data.name = LoadString(br);
        _friend_data.sex = br.ReadInt32();
        _friend_data.icon = br.ReadInt32();
        _friend_data.honor = br.ReadInt32();
        _friend_data.vip_level = br.ReadInt32();
        _friend_data.level = br.ReadInt32();
        _friend_data.handle = br.ReadInt32();
        _friend_data.channel = br.ReadInt32();
        _friend_data.room = br.ReadInt32();
        _friend_data.team = br.ReadInt32();
        _friend_data.mvp = br.ReadInt32();
        _friend_data.gold_ace = br.ReadInt32();
        _friend_data.silver_ace = br.ReadInt32();
        _friend_data.fight = br.ReadBoolean();
        _friend_data.logout_time = br.ReadInt32();
        int __hero_cards_len = br.ReadUInt16();
        p_hero_card_info[] __hero_cards = new p_hero_card_info[__hero_cards_len];
        for (int __hero_cards_i = 0; __hero_cards_i < __hero_cards_len; __hero_cards_i++)
        {
            p_hero_card_info __hero_cards_item;
            __hero_cards_item = new p_hero_card_info();
            __hero_cards_item.hero_type = br.ReadInt32();
            __hero_cards_item.end_time = br.ReadInt32();
            __hero_cards[__hero_cards_i] = __hero_cards_item;
        }
        _friend_data.hero_cards = __hero_cards;
        int __set_titles_len = br.ReadUInt16();
        p_title_info[] __set_titles = new p_title_info[__set_titles_len];
        for (int __set_titles_i = 0; __set_titles_i < __set_titles_len; __set_titles_i++)
        {
            p_title_info __set_titles_item;
            __set_titles_item = new p_title_info();
            __set_titles_item.title = LoadString(br);
            __set_titles_item.cnt = br.ReadInt32();
            __set_titles_item.type = br.ReadInt32();
            __set_titles[__set_titles_i] = __set_titles_item;
        }
        _friend_data.set_titles = __set_titles;
        this.friend_data = _friend_data;
		// sid follows the record's titles list.
		this.sid = br.ReadUInt32();
	}
}


/// <summary>
/// Outgoing request that serializes a list of weapon uids, the reverse of the toc_ Load pattern.
/// </summary>
class tos_player_repair_weapons : tos_base {
	/// <summary>
	/// Must be non-null when Save runs, and may be empty, which writes a count of zero.
	/// </summary>
	public int[] weapon_uids;
	public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "repair_weapons";
		}
	}
	public override string Name {
		get {
			return "tos_player_repair_weapons";
		}
	}
	public override int Id {
		get {
			return 131161;
		}
	}
	/// <summary>
	/// Writes a 16-bit count, each uid as a 4-byte Int32, then sid. For example, 3 uids take 2 + 12
	/// = 14 bytes before sid.
	/// </summary>
	public override void Save(BinaryWriter bw) {
		int[] _weapon_uids = this.weapon_uids;
		// Checked before Length is read on the next line.
		tos_base.Assert(_weapon_uids != null, "null value: this.weapon_uids", null);
		// The assert limits the array to 32767 (short.MaxValue) entries.
		tos_base.Assert(_weapon_uids.Length <= short.MaxValue, "this.weapon_uids length out of range:", _weapon_uids.Length);
		// The count is written as ushort (2 bytes, little-endian) to match the ReadUInt16 count
		// format used by the Load methods.
		bw.Write((ushort)_weapon_uids.Length);
		for (int _weapon_uids_i = 0; _weapon_uids_i < _weapon_uids.Length; _weapon_uids_i++) {
			int _weapon_uids_item = _weapon_uids[_weapon_uids_i];
			// Each uid is written in array order; the order and any duplicates are sent unchanged.
			bw.Write(_weapon_uids_item);
		}
		// sid is appended last, after all uids.
		bw.Write(this.sid);
	}
}

/// <summary>
/// On the wire each record is 8 bytes: mall_id, then amount, both Int32.
/// </summary>
class p_mall_record
{
	public int mall_id;
	public int amount;
}

/// <summary>
///  购买礼包记录
/// </summary>
class toc_player_mall_record : toc_base
{
	public p_mall_record[] p_record;//礼包记录
    public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "mall_record";
		}
	}
	public override string Name {
		get {
			return "toc_player_mall_record";
		}
	}
	public override int Id {
		get {
			return 131166;
		}
	}
	/// <summary>
	/// Reads a counted list of 8-byte records, then sid. For example, 4 records take 2 + 32 + 4 =
	/// 38 bytes.
	/// </summary>
	public override void Load(BinaryReader br) {
		int _p_record_len = br.ReadUInt16();
        p_mall_record[] _p_record = new p_mall_record[_p_record_len];
        for (int _p_record_i = 0; _p_record_i < _p_record_len; _p_record_i++)
        {
            p_mall_record _p_record_item;
            _p_record_item = new p_mall_record();
            _p_record_item.mall_id = br.ReadInt32();
            _p_record_item.amount = br.ReadInt32();
            _p_record[_p_record_i] = _p_record_item;
        }
        // The array is assigned only after the loop finishes, so a failed read leaves the previous
        // p_record in place.
        this.p_record = _p_record;
		// sid is read only after the last record.
		this.sid = br.ReadUInt32();
	}
}

/// <summary>
/// One key/value string pair. Both strings are decoded by LoadString, so entry sizes vary.
/// </summary>
public class p_zone_info_item
{
	public string key;
	public string value;
}

class toc_player_get_zone_info : toc_base {
	/// <summary>
	/// Entries stay in stream order. Keys are not merged or checked, so duplicates appear as
	/// separate elements.
	/// </summary>
	public p_zone_info_item[] p_zone_info;
	public override string Typ {
		get {
			return "player";
		}
	}
	public override string Key {
		get {
			return "get_zone_info";
		}
	}
	public override string Name {
		get {
			return "toc_player_get_zone_info";
		}
	}
	public override int Id {
		get {
			return 131168;
		}
	}
	/// <summary>
	/// Reads a counted list of string pairs, then sid. The count caps the list at 65535 pairs.
	/// </summary>
	public override void Load(BinaryReader br) {
		int _p_zone_info_len = br.ReadUInt16();
		p_zone_info_item[] _p_zone_info = new p_zone_info_item[_p_zone_info_len];
		for (int _p_zone_info_i = 0; _p_zone_info_i < _p_zone_info_len; _p_zone_info_i++) {
			p_zone_info_item _p_zone_info_item;
			_p_zone_info_item = new p_zone_info_item();
			// key must be read before value; reversing them would swap the two strings in every
			// entry.
			_p_zone_info_item.key = LoadString(br);
			_p_zone_info_item.value = LoadString(br);
			_p_zone_info[_p_zone_info_i] = _p_zone_info_item;
		}
		this.p_zone_info = _p_zone_info;
		// sid is read after the final pair's value string.
		this.sid = br.ReadUInt32();
	}
}
