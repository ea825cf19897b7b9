/// <summary>
/// Declares the corpsmatch payload classes and inbound messages, each rebuilding itself from a
/// BinaryReader in one fixed pass. Every toc_ class reports the Typ "corpsmatch" plus its own Key,
/// Name and Id, reads its fields in wire order, and ends by reading the four-byte sid. Lists arrive
/// as an unsigned 16-bit count followed by that many elements, so a zero count gives an empty
/// array. toc_corpsmatch_last_record nests a second counted list of teams inside each day's view.
/// </summary>
internal class toc_corpsmatch_match_info : toc_base {
	public long my_id;
	public long other_id;
	public int[] mode;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "match_info"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_match_info"; }
	}
	public override int Id {
		get { return 0x8000C; }
	}
	public override void Load(System.IO.BinaryReader br) {
		// The two 64-bit ids take 16 bytes ahead of the mode list; mode holds up to 65535 ints and
		// is empty when the count is zero.
		my_id = br.ReadInt64();
		other_id = br.ReadInt64();
		int c = br.ReadUInt16();
		int[] v = new int[c];
		for (int i = 0; i < c; i++) {
			v[i] = br.ReadInt32();
		}
		mode = v;
		sid = br.ReadUInt32();
	}
}

public class p_corpsmatch_record {
	public string name;
	public int win;
	public int day;
	public int icon;
}
internal class toc_corpsmatch_record : toc_base {
	public p_corpsmatch_record[] records;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "record"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_record"; }
	}
	public override int Id {
		get { return 0x8000E; }
	}
	public override void Load(System.IO.BinaryReader br) {
		int c = br.ReadUInt16();
		var __list1 = new p_corpsmatch_record[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_corpsmatch_record();
			// The string comes first in each record, so win, day and icon can only be found after
			// LoadString has consumed it.
			_v3.name = LoadString(br);
			_v3.win = br.ReadInt32();
			_v3.day = br.ReadInt32();
			_v3.icon = br.ReadInt32();
			__list1[i] = _v3;
		}
		records = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_corpsmatch_team {
	public int icon;
	public string name;
	public int pos;
}
public class p_corpsmatch_view {
	public int day;
	public p_corpsmatch_team[] teams;
}
internal class toc_corpsmatch_last_record : toc_base {
	public p_corpsmatch_view[] records;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "last_record"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_last_record"; }
	}
	public override int Id {
		get { return 0x8000F; }
	}
	public override void Load(System.IO.BinaryReader br) {
		int c = br.ReadUInt16();
		var __list1 = new p_corpsmatch_view[c];
		for (int  i = 0; i < c; i++) {
			var _v3 = new p_corpsmatch_view();
			_v3.day = br.ReadInt32();
			// Each view carries its own team count: a view with 2 teams reads day, then the count,
			// then two icon-name-pos triples before the next view's day.
			int c2 = br.ReadUInt16();
			var __list2 = new p_corpsmatch_team[c2];
			for (int i2 = 0; i2 < c2; i2++) {
				var _v5 = new p_corpsmatch_team();
				_v5.icon = br.ReadInt32();
				_v5.name = LoadString(br);
				_v5.pos = br.ReadInt32();
				__list2[i2] = _v5;
			}
			_v3.teams = __list2;
			__list1[i] = _v3;
		}
		records = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_corpsmatch_room {
	public int room_id;
	public string team1;
	public int icon1;
	public string team2;
	public int icon2;
}
internal class toc_corpsmatch_match_list : toc_base {
	public p_corpsmatch_room[] list;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "match_list"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_match_list"; }
	}
	public override int Id {
		get { return 0x80010; }
	}
	public override void Load(System.IO.BinaryReader br) {
		int c = br.ReadUInt16();
		var __list1 = new p_corpsmatch_room[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_corpsmatch_room();
			_v3.room_id = br.ReadInt32();
			// Team names and icons interleave as string, int, string, int, so each room's byte
			// length varies with both names.
			_v3.team1 = LoadString(br);
			_v3.icon1 = br.ReadInt32();
			_v3.team2 = LoadString(br);
			_v3.icon2 = br.ReadInt32();
			__list1[i] = _v3;
		}
		list = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_corpsmatch_resultteam {
	public string name;
	public int icon;
	public int panel;
	public int color;
}
internal class toc_corpsmatch_result : toc_base {
	public p_corpsmatch_resultteam[] team;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "result"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_result"; }
	}
	public override int Id {
		get { return 0x80011; }
	}
	public override void Load(System.IO.BinaryReader br) {
		int c = br.ReadUInt16();
		var __list1 = new p_corpsmatch_resultteam[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_corpsmatch_resultteam();
			_v3.name = LoadString(br);
			_v3.icon = br.ReadInt32();
			// Fields come as name, icon, panel, color; swapping any two Int32 reads would not fail
			// but would silently assign values to the wrong fields.
			_v3.panel = br.ReadInt32();
			_v3.color = br.ReadInt32();
			__list1[i] = _v3;
		}
		team = __list1;
		sid = br.ReadUInt32();
	}
}

public class p_corpsmatch_member {
	public long id;
	public string name;
}
internal class toc_corpsmatch_top16 : toc_base {
	public p_corpsmatch_member[] members;
	public override string Typ {
		get { return "corpsmatch"; }
	}
	public override string Key {
		get { return "top16"; }
	}
	public override string Name {
		get { return "toc_corpsmatch_top16"; }
	}
	public override int Id {
		get { return 0x80013; }
	}
	public override void Load(System.IO.BinaryReader br) {
		// The member count comes from the stream, not from the Key "top16", so the array may hold
		// fewer or more than sixteen entries.
		int c = br.ReadUInt16();
		var __list1 = new p_corpsmatch_member[c];
		for (int i = 0; i < c; i++) {
			var _v3 = new p_corpsmatch_member();
			_v3.id = br.ReadInt64();
			_v3.name = LoadString(br);
			__list1[i] = _v3;
		}
		members = __list1;
		sid = br.ReadUInt32();
	}
}
