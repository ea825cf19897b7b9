/// <summary>
/// Defines legion-war payload classes and inbound messages that rebuild themselves from a binary
/// stream. Each toc_ class reports the Typ "legionwar" plus its own Key, Name and Id. Its Load
/// method reads fields strictly in wire order and finishes with the four-byte sid. Every array on
/// the wire is preceded by an unsigned 16-bit count, so a list holds at most 65535 entries, and a
/// zero count yields an empty array rather than null. Nested lists are read inline inside their
/// parent's loop, so each element's byte length depends on its own inner counts.
/// </summary>
public class p_legionwar_territory {
	public int id;
	public int owner;
	public int[] legions;
}
internal class toc_legionwar_data : toc_base {
	public p_legionwar_legion_info[] legion_list;
	public p_legionwar_territory[] territory_list;
	public p_legionwar_log[] battle_logs;
	public int cur_season;
	public override string Typ {
		get { return "legionwar"; }
	}
	public override string Key {
		get { return "data"; }
	}
	public override string Name {
		get { return "toc_legionwar_data"; }
	}
	public override int Id {
		get { return 0xB0001; }
	}
	public override void Load(System.IO.BinaryReader br) {
		// ReadUInt16 widens to int, so the count is never negative; each legion entry that follows
		// is nine consecutive Int32 values, 36 bytes.
		int c = br.ReadUInt16();
		var __list1 = new p_legionwar_legion_info[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_legionwar_legion_info();
			_v3.id = br.ReadInt32();
			_v3.battle = br.ReadInt32();
			_v3.death = br.ReadInt32();
			_v3.win = br.ReadInt32();
			_v3.capture = br.ReadInt32();
			_v3.cur_fighter = br.ReadInt32();
			_v3.cur_battles = br.ReadInt32();
			_v3.mass_order = br.ReadInt32();
			_v3.mass_order_time = br.ReadInt32();
			__list1[i] = _v3;
		}
		// Each array is assigned only after its loop finishes, but fields stored earlier stay set
		// if a later read throws EndOfStreamException on a truncated stream.
		legion_list = __list1;
		int c2 = br.ReadUInt16();
		var __list2 = new p_legionwar_territory[c2];
		for (int i2 = 0; i2 < c2; i2++) {
			var _v5 = new p_legionwar_territory();
			_v5.id = br.ReadInt32();
			_v5.owner = br.ReadInt32();
			// Each territory carries its own legion count, so its byte length varies: with a count
			// of 2 it spans 4 for id, 4 for owner, 2 for the count and 8 for the ids, 18 bytes.
			int c3 = br.ReadUInt16();
			var __list3 = new int[c3];
			for (int i3 = 0; i3 < c3; i3++) {
				__list3[i3] = br.ReadInt32();
			}
			_v5.legions = __list3;
			__list2[i2] = _v5;
		}
		territory_list = __list2;
		int c4 = br.ReadUInt16();
		var __list4 = new p_legionwar_log[c4];
		for (int i4 = 0; i4 < c4; i4++) {
			var _v7 = new p_legionwar_log();
			_v7.time = br.ReadInt32();
			_v7.type = br.ReadInt32();
			// Both names are decoded by LoadString between fixed-width ints, so every later field
			// of the log entry depends on it consuming exactly the string's bytes.
			_v7.name1 = LoadString(br);
			_v7.name2 = LoadString(br);
			_v7.param1 = br.ReadInt32();
			_v7.param2 = br.ReadInt32();
			_v7.param3 = br.ReadInt32();
			__list4[i4] = _v7;
		}
		battle_logs = __list4;
		cur_season = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}

internal class toc_legionwar_fighter_ranks : toc_base {
	public int page;
	public int start;
	public int size;
	public p_legionwar_fighter[] list;
	public override string Typ {
		get { return "legionwar"; }
	}
	public override string Key {
		get { return "fighter_ranks"; }
	}
	public override string Name {
		get { return "toc_legionwar_fighter_ranks"; }
	}
	public override int Id {
		get { return 0xB0002; }
	}
	public override void Load(System.IO.BinaryReader br) {
		// page, start and size are read as plain values; the entry count that drives the loop
		// comes from the UInt16 prefix after them, not from size.
		page = br.ReadInt32();
		start = br.ReadInt32();
		size = br.ReadInt32();
		int c = br.ReadUInt16();
		var __list1 = new p_legionwar_fighter[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_legionwar_fighter();
			_v3.player_id = br.ReadInt64();
			_v3.legion_id = br.ReadInt32();
			_v3.name = LoadString(br);
			_v3.level = br.ReadInt32();
			_v3.icon = br.ReadInt32();
			_v3.corps_name = LoadString(br);
			_v3.contribution = br.ReadInt32();
			_v3.position = br.ReadInt32();
			__list1[i] = _v3;
		}
		list = __list1;
		sid = br.ReadUInt32();
	}
}

internal class toc_legionwar_get_reward : toc_base {
	public ItemInfo[] item_list;
	public override string Typ {
		get { return "legionwar"; }
	}
	public override string Key {
		get { return "get_reward"; }
	}
	public override string Name {
		get { return "toc_legionwar_get_reward"; }
	}
	public override int Id {
		get { return 0xB0005; }
	}
	public override void Load(System.IO.BinaryReader br) {
		int c = br.ReadUInt16();
		var __list1 = new ItemInfo[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new ItemInfo();
			_v3.ID = br.ReadInt32();
			_v3.cnt = br.ReadInt32();
			// day is read with ReadSingle as a four-byte float, unlike the Int32 fields around it,
			// so the sender must write a float in this position.
			_v3.day = br.ReadSingle();
			__list1[i] = _v3;
		}
		item_list = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_legionwar_officer {
	public long player_id;
	public string name;
	public int icon;
	public int contribution;
	public int position;
}
internal class toc_legionwar_territory_info : toc_base {
	public int id;
	public int owner;
	public p_legionwar_territory_legion[] legions;
	public override string Typ {
		get { return "legionwar"; }
	}
	public override string Key {
		get { return "territory_info"; }
	}
	public override string Name {
		get { return "toc_legionwar_territory_info"; }
	}
	public override int Id {
		get { return 0xB0008; }
	}
	public override void Load(System.IO.BinaryReader br) {
		id = br.ReadInt32();
		owner = br.ReadInt32();
		int c = br.ReadUInt16();
		var __list1 = new p_legionwar_territory_legion[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_legionwar_territory_legion();
			_v3.legion = br.ReadInt32();
			_v3.occupy = br.ReadInt32();
			// Each territory legion embeds its own officer list in the same five-field order that
			// toc_legionwar_legion_officers uses; battle, death and win are read only after that
			// list ends.
			int c2 = br.ReadUInt16();
			var __list2 = new p_legionwar_officer[c2];
			for (int i2 = 0; i2 < c2; i2++) {
				var _v5 = new p_legionwar_officer();
				_v5.player_id = br.ReadInt64();
				_v5.name = LoadString(br);
				_v5.icon = br.ReadInt32();
				_v5.contribution = br.ReadInt32();
				_v5.position = br.ReadInt32();
				__list2[i2] = _v5;
			}
			_v3.bestors = __list2;
			_v3.battle = br.ReadInt32();
			_v3.death = br.ReadInt32();
			_v3.win = br.ReadInt32();
			__list1[i] = _v3;
		}
		legions = __list1;
		sid = br.ReadUInt32();
	}
}

internal class toc_legionwar_legion_officers : toc_base {
	public int legion_id;
	public p_legionwar_officer[] officers;
	public override string Typ {
		get { return "legionwar"; }
	}
	public override string Key {
		get { return "legion_officers"; }
	}
	public override string Name {
		get { return "toc_legionwar_legion_officers"; }
	}
	public override int Id {
		get { return 0xB0009; }
	}
	public override void Load(System.IO.BinaryReader br) {
		legion_id = br.ReadInt32();
		int c = br.ReadUInt16();
		var __list1 = new p_legionwar_officer[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_legionwar_officer();
			// This officer layout matches the bestors loop in toc_legionwar_territory_info, so a
			// change to the officer wire order must be made in both loops.
			_v3.player_id = br.ReadInt64();
			_v3.name = LoadString(br);
			_v3.icon = br.ReadInt32();
			_v3.contribution = br.ReadInt32();
			_v3.position = br.ReadInt32();
			__list1[i] = _v3;
		}
		officers = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_legionwar_eminentor {
	public long player_id;
	public string name;
	public int icon;
	public int lead_times;
	public string corps_name;
	[DefaultValue("{}", true)]
	public p_hero_card_info[] hero_cards;
	public int vip_level;
}
