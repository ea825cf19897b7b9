/*
 * Message and record types for a binary protocol. The toc_ classes fill their public fields from a
 * BinaryReader in Load, and the one tos_ class writes its fields to a BinaryWriter in Save. Byte
 * layout is set only by statement order: each Load reads fields in a fixed sequence, reads each
 * array as a UInt16 count followed by that many records, and reads sid as its last UInt32. The p_
 * classes are plain field holders that the Load methods create and fill; none of them reads
 * itself. Each message overrides Typ, Key, Name and Id with constant values.
 */
using System.IO;

/// <summary>
/// One match record, created and filled by toc_record_history_list.Load, including its nested teams
/// and their roles.
/// </summary>
public class p_record_history {
	public long id;
	public int win_camp;
	public int schedule;
	public string game_type;
	public int map;
	public int time;
	public int watch_times;
	/// <summary>
	/// Load always assigns a new array here, so after a read with a zero team count this is empty,
	/// not null.
	/// </summary>
	public p_team_info[] teams;

	public p_record_history() { }
}

/// <summary>
/// Reads a list of eminentors, each carrying its own hero card list, then a separate top-level hero
/// card list, then sid.
/// </summary>
internal class toc_legionwar_eminentors : toc_base {
	public p_legionwar_eminentor[] eminentors;
	/// <summary>
	/// This top-level hero_cards is read only after every eminentor has been read. It is distinct
	/// from the hero_cards inside each p_legionwar_eminentor.
	/// </summary>
	[DefaultValueAttribute("{}", true)]
	public p_hero_card_info[] hero_cards;

	public override string Typ { get { return "legionwar"; } }
	public override string Key { get { return "eminentors"; } }
	public override string Name { get { return "toc_legionwar_eminentors"; } }
	public override int Id { get { return 720906; } }

	public override void Load(BinaryReader br) {
		// The count is an unsigned 16-bit value widened to int, so a list holds 0 to 65535
		// entries. A count of 0 gives an empty array and skips the loop.
		int count = br.ReadUInt16();
		p_legionwar_eminentor[] items = new p_legionwar_eminentor[count];
		for (int index = 0; index < count; index++) {
			p_legionwar_eminentor item = new p_legionwar_eminentor();
			item.player_id = br.ReadInt64();
			item.name = toc_base.LoadString(br);
			item.icon = br.ReadInt32();
			item.lead_times = br.ReadInt32();
			item.corps_name = toc_base.LoadString(br);
			// Each eminentor has its own nested card count. Every card is two Int32 values, 8
			// bytes. For example, 2 cards take 2 + 16 = 18 bytes before vip_level.
			int cardCount = br.ReadUInt16();
			p_hero_card_info[] cards = new p_hero_card_info[cardCount];
			for (int cardIndex = 0; cardIndex < cardCount; cardIndex++) {
				p_hero_card_info card = new p_hero_card_info();
				card.hero_type = br.ReadInt32();
				card.end_time = br.ReadInt32();
				cards[cardIndex] = card;
			}
			item.hero_cards = cards;
			// vip_level comes after the card list on the wire. Reading it before the nested loop
			// would shift every later field of this and all following eminentors.
			item.vip_level = br.ReadInt32();
			items[index] = item;
		}
		// The field is assigned only after the loop finishes. If the stream ends early,
		// BinaryReader throws EndOfStreamException and eminentors keeps its previous value.
		eminentors = items;
		int ownCount = br.ReadUInt16();
		p_hero_card_info[] ownCards = new p_hero_card_info[ownCount];
		for (int ownIndex = 0; ownIndex < ownCount; ownIndex++) {
			p_hero_card_info ownCard = new p_hero_card_info();
			ownCard.hero_type = br.ReadInt32();
			ownCard.end_time = br.ReadInt32();
			ownCards[ownIndex] = ownCard;
		}
		hero_cards = ownCards;
		// sid is the final value of the message and must stay the last read.
		sid = br.ReadUInt32();
	}

	public toc_legionwar_eminentors() { }
}

public class p_legionwar_corps {
	public long corps_id;
	public string name;
	public string leader;
	public int member_cnt;
	public int legion_id;
	public int contribution;

	public p_legionwar_corps() { }
}

/// <summary>
/// A scalar header of page, start and size, followed by a list of corps records and sid.
/// </summary>
internal class toc_legionwar_corps_ranks : toc_base {
	public int page;
	public int start;
	public int size;
	public p_legionwar_corps[] list;

	public override string Typ { get { return "legionwar"; } }
	public override string Key { get { return "corps_ranks"; } }
	public override string Name { get { return "toc_legionwar_corps_ranks"; } }
	public override int Id { get { return 720907; } }

	public override void Load(BinaryReader br) {
		// The three Int32 header values, 12 bytes, must be read in this order before the list
		// count.
		page = br.ReadInt32();
		start = br.ReadInt32();
		size = br.ReadInt32();
		int count = br.ReadUInt16();
		p_legionwar_corps[] items = new p_legionwar_corps[count];
		for (int index = 0; index < count; index++) {
			p_legionwar_corps item = new p_legionwar_corps();
			item.corps_id = br.ReadInt64();
			item.name = toc_base.LoadString(br);
			item.leader = toc_base.LoadString(br);
			item.member_cnt = br.ReadInt32();
			item.legion_id = br.ReadInt32();
			item.contribution = br.ReadInt32();
			items[index] = item;
		}
		list = items;
		sid = br.ReadUInt32();
	}

	public toc_legionwar_corps_ranks() { }
}

/// <summary>
/// Pairs a relative string and a value with a full p_friend_data. Both family list and update
/// messages build it with the same byte sequence.
/// </summary>
internal class p_family_data {
	public string relative;
	public p_friend_data data;
	public int value;

	public p_family_data() { }
}

/// <summary>
/// Reads max_family_cnt, then a counted list of family entries, then sid.
/// </summary>
internal class toc_family_family_list : toc_base {
	public int max_family_cnt;
	public p_family_data[] family_list;

	public override string Typ { get { return "family"; } }
	public override string Key { get { return "family_list"; } }
	public override string Name { get { return "toc_family_family_list"; } }
	public override int Id { get { return 786436; } }

	public override void Load(BinaryReader br) {
		max_family_cnt = br.ReadInt32();
		int count = br.ReadUInt16();
		p_family_data[] items = new p_family_data[count];
		for (int index = 0; index < count; index++) {
			p_family_data item = new p_family_data();
			item.relative = toc_base.LoadString(br);
			// The friend block read here, from id through set_titles, is repeated field for field
			// in toc_family_update_family and toc_family_family_apply_info. A layout change must
			// be made in all three places or those messages will misread.
			p_friend_data friend = new p_friend_data();
			friend.id = br.ReadInt64();
			friend.name = toc_base.LoadString(br);
			friend.sex = br.ReadInt32();
			friend.icon = br.ReadInt32();
			friend.honor = br.ReadInt32();
			friend.vip_level = br.ReadInt32();
			friend.level = br.ReadInt32();
			friend.handle = br.ReadInt32();
			friend.channel = br.ReadInt32();
			friend.room = br.ReadInt32();
			friend.team = br.ReadInt32();
			friend.mvp = br.ReadInt32();
			friend.gold_ace = br.ReadInt32();
			friend.silver_ace = br.ReadInt32();
			// fight is read by ReadBoolean as a single byte between Int32 fields. Field widths in
			// this block are therefore not uniform, and its byte size cannot be found by counting
			// fields.
			friend.fight = br.ReadBoolean();
			friend.logout_time = br.ReadInt32();
			int cardCount = br.ReadUInt16();
			p_hero_card_info[] cards = new p_hero_card_info[cardCount];
			for (int cardIndex = 0; cardIndex < cardCount; cardIndex++) {
				p_hero_card_info card = new p_hero_card_info();
				card.hero_type = br.ReadInt32();
				card.end_time = br.ReadInt32();
				cards[cardIndex] = card;
			}
			friend.hero_cards = cards;
			// Titles follow the hero cards. Each title is a string plus two Int32 values, and the
			// title count is read only after all cards are consumed.
			int titleCount = br.ReadUInt16();
			p_title_info[] titles = new p_title_info[titleCount];
			for (int titleIndex = 0; titleIndex < titleCount; titleIndex++) {
				p_title_info title = new p_title_info();
				title.title = toc_base.LoadString(br);
				title.cnt = br.ReadInt32();
				title.type = br.ReadInt32();
				titles[titleIndex] = title;
			}
			friend.set_titles = titles;
			item.data = friend;
			// value belongs to the family entry, not the friend data. It is read after the whole
			// friend block, titles included.
			item.value = br.ReadInt32();
			items[index] = item;
		}
		family_list = items;
		sid = br.ReadUInt32();
	}

	public toc_family_family_list() { }
}

/// <summary>
/// Carries one family entry with the same layout as a toc_family_family_list entry, preceded by a
/// del flag.
/// </summary>
internal class toc_family_update_family : toc_base {
	public bool del;
	public p_family_data family_data;

	public override string Typ { get { return "family"; } }
	public override string Key { get { return "update_family"; } }
	public override string Name { get { return "toc_family_update_family"; } }
	public override int Id { get { return 786437; } }

	public override void Load(BinaryReader br) {
		// del is read first, as one byte. The entry after it is read in full whatever del holds,
		// so the stream stays aligned for sid.
		del = br.ReadBoolean();
		p_family_data item = new p_family_data();
		item.relative = toc_base.LoadString(br);
		p_friend_data friend = new p_friend_data();
		friend.id = br.ReadInt64();
		friend.name = toc_base.LoadString(br);
		friend.sex = br.ReadInt32();
		friend.icon = br.ReadInt32();
		friend.honor = br.ReadInt32();
		friend.vip_level = br.ReadInt32();
		friend.level = br.ReadInt32();
		friend.handle = br.ReadInt32();
		friend.channel = br.ReadInt32();
		friend.room = br.ReadInt32();
		friend.team = br.ReadInt32();
		friend.mvp = br.ReadInt32();
		friend.gold_ace = br.ReadInt32();
		friend.silver_ace = br.ReadInt32();
		friend.fight = br.ReadBoolean();
		friend.logout_time = br.ReadInt32();
		int cardCount = br.ReadUInt16();
		p_hero_card_info[] cards = new p_hero_card_info[cardCount];
		for (int cardIndex = 0; cardIndex < cardCount; cardIndex++) {
			p_hero_card_info card = new p_hero_card_info();
			card.hero_type = br.ReadInt32();
			card.end_time = br.ReadInt32();
			cards[cardIndex] = card;
		}
		friend.hero_cards = cards;
		int titleCount = br.ReadUInt16();
		p_title_info[] titles = new p_title_info[titleCount];
		for (int titleIndex = 0; titleIndex < titleCount; titleIndex++) {
			p_title_info title = new p_title_info();
			title.title = toc_base.LoadString(br);
			title.cnt = br.ReadInt32();
			title.type = br.ReadInt32();
			titles[titleIndex] = title;
		}
		friend.set_titles = titles;
		item.data = friend;
		item.value = br.ReadInt32();
		family_data = item;
		sid = br.ReadUInt32();
	}

	public toc_family_update_family() { }
}

/// <summary>
/// Reads id, two relative strings and one friend block, then sid. Unlike a family entry, there is
/// no trailing value Int32 after the friend block.
/// </summary>
internal class toc_family_family_apply_info : toc_base {
	public long id;
	public string from_relative;
	public string to_relative;
	public p_friend_data data;

	public override string Typ { get { return "family"; } }
	public override string Key { get { return "family_apply_info"; } }
	public override string Name { get { return "toc_family_family_apply_info"; } }
	public override int Id { get { return 786438; } }

	public override void Load(BinaryReader br) {
		id = br.ReadInt64();
		from_relative = toc_base.LoadString(br);
		to_relative = toc_base.LoadString(br);
		p_friend_data friend = new p_friend_data();
		friend.id = br.ReadInt64();
		friend.name = toc_base.LoadString(br);
		friend.sex = br.ReadInt32();
		friend.icon = br.ReadInt32();
		friend.honor = br.ReadInt32();
		friend.vip_level = br.ReadInt32();
		friend.level = br.ReadInt32();
		friend.handle = br.ReadInt32();
		friend.channel = br.ReadInt32();
		friend.room = br.ReadInt32();
		friend.team = br.ReadInt32();
		friend.mvp = br.ReadInt32();
		friend.gold_ace = br.ReadInt32();
		friend.silver_ace = br.ReadInt32();
		friend.fight = br.ReadBoolean();
		friend.logout_time = br.ReadInt32();
		int cardCount = br.ReadUInt16();
		p_hero_card_info[] cards = new p_hero_card_info[cardCount];
		for (int cardIndex = 0; cardIndex < cardCount; cardIndex++) {
			p_hero_card_info card = new p_hero_card_info();
			card.hero_type = br.ReadInt32();
			card.end_time = br.ReadInt32();
			cards[cardIndex] = card;
		}
		friend.hero_cards = cards;
		int titleCount = br.ReadUInt16();
		p_title_info[] titles = new p_title_info[titleCount];
		for (int titleIndex = 0; titleIndex < titleCount; titleIndex++) {
			p_title_info title = new p_title_info();
			title.title = toc_base.LoadString(br);
			title.cnt = br.ReadInt32();
			title.type = br.ReadInt32();
			titles[titleIndex] = title;
		}
		friend.set_titles = titles;
		data = friend;
		sid = br.ReadUInt32();
	}

	public toc_family_family_apply_info() { }
}

/// <summary>
/// A request that shares Typ, Key and Id with toc_record_history_list. Only Name and the direction
/// differ: this side writes, that side reads.
/// </summary>
internal class tos_record_history_list : tos_base {
	public string game_type;
	public int level;
	public int page;
	public bool by_center;
	public string platform;

	public override string Typ { get { return "record"; } }
	public override string Key { get { return "history_list"; } }
	public override string Name { get { return "tos_record_history_list"; } }
	public override int Id { get { return 851969; } }

	public override void Save(BinaryWriter bw) {
		// Fields are written in declaration order, so the order of these calls is the request's
		// byte layout.
		tos_base.SaveString(bw, game_type);
		bw.Write(level);
		bw.Write(page);
		// BinaryWriter.Write(bool) emits a single byte for by_center.
		bw.Write(by_center);
		tos_base.SaveString(bw, platform);
		// As in every Load here, sid comes last.
		bw.Write(sid);
	}

	public tos_record_history_list() { }
}

/// <summary>
/// The reply echoes game_type, level, page and platform from the request, adds total_page, and does
/// not carry by_center.
/// </summary>
internal class toc_record_history_list : toc_base {
	public string game_type;
	public int level;
	public int page;
	public int total_page;
	public string platform;
	public p_record_history[] list;

	public override string Typ { get { return "record"; } }
	public override string Key { get { return "history_list"; } }
	public override string Name { get { return "toc_record_history_list"; } }
	public override int Id { get { return 851969; } }

	public override void Load(BinaryReader br) {
		game_type = toc_base.LoadString(br);
		level = br.ReadInt32();
		page = br.ReadInt32();
		total_page = br.ReadInt32();
		platform = toc_base.LoadString(br);
		// The list nests three levels deep: records, then teams, then roles. For example, 1 record
		// with 2 teams of 5 roles each reads counts 1, 2, 5 and 5, in that order, interleaved with
		// each level's own fields.
		int count = br.ReadUInt16();
		p_record_history[] items = new p_record_history[count];
		for (int index = 0; index < count; index++) {
			p_record_history item = new p_record_history();
			item.id = br.ReadInt64();
			item.win_camp = br.ReadInt32();
			item.schedule = br.ReadInt32();
			item.game_type = toc_base.LoadString(br);
			item.map = br.ReadInt32();
			item.time = br.ReadInt32();
			item.watch_times = br.ReadInt32();
			// Each record's team count comes after its watch_times and before any team fields.
			int teamCount = br.ReadUInt16();
			p_team_info[] teams = new p_team_info[teamCount];
			for (int teamIndex = 0; teamIndex < teamCount; teamIndex++) {
				p_team_info team = new p_team_info();
				team.name = toc_base.LoadString(br);
				team.corps_name = toc_base.LoadString(br);
				team.icon = br.ReadInt32();
				team.logo_pannel = br.ReadInt32();
				team.logo_icon = br.ReadInt32();
				team.logo_color = br.ReadInt32();
				team.camp = br.ReadInt32();
				team.win = br.ReadInt32();
				team.kill = br.ReadInt32();
				// The role count is read after each team's kill value. The roles of one team are
				// fully consumed before the next team's name is read.
				int roleCount = br.ReadUInt16();
				p_team_role[] roles = new p_team_role[roleCount];
				for (int roleIndex = 0; roleIndex < roleCount; roleIndex++) {
					p_team_role role = new p_team_role();
					role.player_id = br.ReadInt64();
					role.icon = br.ReadInt32();
					role.level = br.ReadInt32();
					role.name = toc_base.LoadString(br);
					// corps_id is read here as a 4-byte Int32, so each role record uses this width
					// on the wire.
					role.corps_id = br.ReadInt32();
					role.corps_name = toc_base.LoadString(br);
					role.honor = br.ReadInt32();
					roles[roleIndex] = role;
				}
				team.roles = roles;
				teams[teamIndex] = team;
			}
			item.teams = teams;
			items[index] = item;
		}
		list = items;
		sid = br.ReadUInt32();
	}

	public toc_record_history_list() { }
}

/// <summary>
/// One timed chat entry, filled by toc_record_message.Load. player_id is read as Int32 there.
/// </summary>
internal class p_record_message {
	public float pass_time;
	public int player_id;
	public int hero_type;
	public string msg;
	public int vip_level;

	public p_record_message() { }
}

internal class toc_record_message : toc_base {
	public p_record_message[] messages;

	public override string Typ { get { return "record"; } }
	public override string Key { get { return "message"; } }
	public override string Name { get { return "toc_record_message"; } }
	public override int Id { get { return 851975; } }

	public override void Load(BinaryReader br) {
		int count = br.ReadUInt16();
		p_record_message[] items = new p_record_message[count];
		for (int index = 0; index < count; index++) {
			p_record_message item = new p_record_message();
			// pass_time is a 4-byte single-precision float read by ReadSingle, the only floating
			// value in this file.
			item.pass_time = br.ReadSingle();
			item.player_id = br.ReadInt32();
			item.hero_type = br.ReadInt32();
			item.msg = toc_base.LoadString(br);
			item.vip_level = br.ReadInt32();
			items[index] = item;
		}
		messages = items;
		sid = br.ReadUInt32();
	}

	public toc_record_message() { }
}

/// <summary>
/// One blog post. The same seven-field sequence is read in four microblog Load methods, so a layout
/// change must be made in each.
/// </summary>
public class p_microblog_content {
	public long id;
	public long player_id;
	public string msg;
	public int praise_cnt;
	public int comment_cnt;
	public int time;
	/// <summary>
	/// is_praised is read last in every blog record, as a one-byte boolean.
	/// </summary>
	[DefaultValueAttribute(false, false)]
	public bool is_praised;

	public p_microblog_content() { }
}

/// <summary>
/// Author profile read only by toc_microblog_feed_list.Load, in its second list after the blogs.
/// </summary>
public class p_microblog_author_info {
	public long player_id;
	public string name;
	public int level;
	public int icon;
	public string icon_url;
	public int sex;

	public p_microblog_author_info() { }
}

/// <summary>
/// Reads one blog list and then three id lists (follow, fans, black) in that order, then sid.
/// </summary>
internal class toc_microblog_my_data : toc_base {
	public p_microblog_content[] blog_list;
	public long[] follow_list;
	public long[] fans_list;
	public long[] black_list;

	public override string Typ { get { return "microblog"; } }
	public override string Key { get { return "my_data"; } }
	public override string Name { get { return "toc_microblog_my_data"; } }
	public override int Id { get { return 917505; } }

	public override void Load(BinaryReader br) {
		int count = br.ReadUInt16();
		p_microblog_content[] blogs = new p_microblog_content[count];
		for (int index = 0; index < count; index++) {
			p_microblog_content blog = new p_microblog_content();
			blog.id = br.ReadInt64();
			blog.player_id = br.ReadInt64();
			blog.msg = toc_base.LoadString(br);
			blog.praise_cnt = br.ReadInt32();
			blog.comment_cnt = br.ReadInt32();
			blog.time = br.ReadInt32();
			blog.is_praised = br.ReadBoolean();
			blogs[index] = blog;
		}
		blog_list = blogs;
		// Each id list is a UInt16 count followed by 8-byte Int64 ids. For example, 3 follows take
		// 2 + 24 = 26 bytes before the fans count.
		int followCount = br.ReadUInt16();
		long[] follows = new long[followCount];
		for (int followIndex = 0; followIndex < followCount; followIndex++) {
			follows[followIndex] = br.ReadInt64();
		}
		follow_list = follows;
		int fansCount = br.ReadUInt16();
		long[] fans = new long[fansCount];
		for (int fansIndex = 0; fansIndex < fansCount; fansIndex++) {
			fans[fansIndex] = br.ReadInt64();
		}
		fans_list = fans;
		int blackCount = br.ReadUInt16();
		long[] blacks = new long[blackCount];
		for (int blackIndex = 0; blackIndex < blackCount; blackIndex++) {
			blacks[blackIndex] = br.ReadInt64();
		}
		black_list = blacks;
		sid = br.ReadUInt32();
	}

	public toc_microblog_my_data() { }
}

/// <summary>
/// A profile header of player_id, name, level, icon, icon_url and fans_cnt, followed by that
/// player's blog list and sid.
/// </summary>
internal class toc_microblog_view_player : toc_base {
	public long player_id;
	public string name;
	public int level;
	public int icon;
	public string icon_url;
	public int fans_cnt;
	public p_microblog_content[] blog_list;

	public override string Typ { get { return "microblog"; } }
	public override string Key { get { return "view_player"; } }
	public override string Name { get { return "toc_microblog_view_player"; } }
	public override int Id { get { return 917506; } }

	public override void Load(BinaryReader br) {
		player_id = br.ReadInt64();
		name = toc_base.LoadString(br);
		level = br.ReadInt32();
		icon = br.ReadInt32();
		icon_url = toc_base.LoadString(br);
		fans_cnt = br.ReadInt32();
		int count = br.ReadUInt16();
		p_microblog_content[] blogs = new p_microblog_content[count];
		for (int index = 0; index < count; index++) {
			p_microblog_content blog = new p_microblog_content();
			blog.id = br.ReadInt64();
			blog.player_id = br.ReadInt64();
			blog.msg = toc_base.LoadString(br);
			blog.praise_cnt = br.ReadInt32();
			blog.comment_cnt = br.ReadInt32();
			blog.time = br.ReadInt32();
			blog.is_praised = br.ReadBoolean();
			blogs[index] = blog;
		}
		blog_list = blogs;
		sid = br.ReadUInt32();
	}

	public toc_microblog_view_player() { }
}

/// <summary>
/// Holds only a blog list and sid, with the same per-blog layout as the other microblog messages.
/// </summary>
internal class toc_microblog_blog_list : toc_base {
	public p_microblog_content[] blog_list;

	public override string Typ { get { return "microblog"; } }
	public override string Key { get { return "blog_list"; } }
	public override string Name { get { return "toc_microblog_blog_list"; } }
	public override int Id { get { return 917507; } }

	public override void Load(BinaryReader br) {
		int count = br.ReadUInt16();
		p_microblog_content[] blogs = new p_microblog_content[count];
		for (int index = 0; index < count; index++) {
			p_microblog_content blog = new p_microblog_content();
			blog.id = br.ReadInt64();
			blog.player_id = br.ReadInt64();
			blog.msg = toc_base.LoadString(br);
			blog.praise_cnt = br.ReadInt32();
			blog.comment_cnt = br.ReadInt32();
			blog.time = br.ReadInt32();
			blog.is_praised = br.ReadBoolean();
			blogs[index] = blog;
		}
		blog_list = blogs;
		sid = br.ReadUInt32();
	}

	public toc_microblog_blog_list() { }
}

/// <summary>
/// Reads a blog list, then a separate author list, then remain, then sid. Blogs and authors each
/// carry their own player_id field.
/// </summary>
internal class toc_microblog_feed_list : toc_base {
	public p_microblog_content[] list;
	public p_microblog_author_info[] author_list;
	public int remain;

	public override string Typ { get { return "microblog"; } }
	public override string Key { get { return "feed_list"; } }
	public override string Name { get { return "toc_microblog_feed_list"; } }
	public override int Id { get { return 917508; } }

	public override void Load(BinaryReader br) {
		int count = br.ReadUInt16();
		p_microblog_content[] blogs = new p_microblog_content[count];
		for (int index = 0; index < count; index++) {
			p_microblog_content blog = new p_microblog_content();
			blog.id = br.ReadInt64();
			blog.player_id = br.ReadInt64();
			blog.msg = toc_base.LoadString(br);
			blog.praise_cnt = br.ReadInt32();
			blog.comment_cnt = br.ReadInt32();
			blog.time = br.ReadInt32();
			blog.is_praised = br.ReadBoolean();
			blogs[index] = blog;
		}
		list = blogs;
		// The author count is read only after every blog record. Authors are read in full, with
		// two strings each, before remain.
		int authorCount = br.ReadUInt16();
		p_microblog_author_info[] authors = new p_microblog_author_info[authorCount];
		for (int authorIndex = 0; authorIndex < authorCount; authorIndex++) {
			p_microblog_author_info author = new p_microblog_author_info();
			author.player_id = br.ReadInt64();
			author.name = toc_base.LoadString(br);
			author.level = br.ReadInt32();
			author.icon = br.ReadInt32();
			author.icon_url = toc_base.LoadString(br);
			author.sex = br.ReadInt32();
			authors[authorIndex] = author;
		}
		author_list = authors;
		// remain is an Int32 between the author list and sid. Omitting this read would make sid
		// take its bytes instead.
		remain = br.ReadInt32();
		sid = br.ReadUInt32();
	}

	public toc_microblog_feed_list() { }
}

/// <summary>
/// A plain field holder for one comment, with no read or write logic of its own. id and time are
/// Int32, and pid is Int64.
/// </summary>
public class p_microblog_comment_info {
	public int id;
	public int time;
	public long pid;
	public string comment;

	public p_microblog_comment_info() { }
}
