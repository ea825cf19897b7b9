/*
 * Decodes a list of corps info records followed by the sid, reading each record's fields in the
 * fixed order below.
 */
using System.IO;

internal class toc_corps_recmd_list : toc_base
{
	public p_corps_info_toc[] list;

	public override string Typ
	{
		get
		{
			return "corps";
		}
	}

	public override string Key
	{
		get
		{
			return "recmd_list";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_recmd_list";
		}
	}

	public override int Id
	{
		get
		{
			return 458790;
		}
	}

	public override void Load(BinaryReader br)
	{
		ushort num;
		p_corps_info_toc[] array = new p_corps_info_toc[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			// A string follows each Int64 id, so the record has no fixed size; each LoadString
			// call must consume exactly its own string for the eight trailing Int32 fields to line
			// up.
			p_corps_info_toc info = new p_corps_info_toc();
			info.corps_id = br.ReadInt64();
			info.corps_name = toc_base.LoadString(br);
			info.leader_id = br.ReadInt64();
			info.leader_name = toc_base.LoadString(br);
			info.member_cnt = br.ReadInt32();
			info.level = br.ReadInt32();
			info.max_member = br.ReadInt32();
			info.fighting = br.ReadInt32();
			info.enter_level = br.ReadInt32();
			info.logo_pannel = br.ReadInt32();
			info.logo_icon = br.ReadInt32();
			info.logo_color = br.ReadInt32();
			array[i] = info;
		}
		this.list = array;
		this.sid = br.ReadUInt32();
	}
}
