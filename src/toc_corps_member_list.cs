/*
 * Decodes a corps member page: three Int32 values, a length-prefixed list of member records and a
 * trailing sid, read in a fixed order. Its request counterpart, tos_corps_member_list, carries the
 * same Id, 458793.
 */
using System.IO;

internal class toc_corps_member_list : toc_base
{
	public int page;

	public int start;

	public int count;

	public p_corps_member_toc[] list;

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
			return "member_list";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_member_list";
		}
	}

	public override int Id
	{
		get
		{
			return 458793;
		}
	}

	public override void Load(BinaryReader br)
	{
		this.page = br.ReadInt32();
		this.start = br.ReadInt32();
		this.count = br.ReadInt32();
		ushort num;
		p_corps_member_toc[] array = new p_corps_member_toc[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			// Each record is an Int64 id, a string read by LoadString, then eleven Int32 fields in
			// the order below; adding or moving a field shifts every later read.
			p_corps_member_toc member = new p_corps_member_toc();
			member.id = br.ReadInt64();
			member.name = toc_base.LoadString(br);
			member.icon = br.ReadInt32();
			member.level = br.ReadInt32();
			member.vip_level = br.ReadInt32();
			member.logout_time = br.ReadInt32();
			member.qualifying_win = br.ReadInt32();
			member.member_type = br.ReadInt32();
			member.fighting = br.ReadInt32();
			member.week_fighting = br.ReadInt32();
			member.handle = br.ReadInt32();
			member.sex = br.ReadInt32();
			member.hero_type = br.ReadInt32();
			array[i] = member;
		}
		this.list = array;
		this.sid = br.ReadUInt32();
	}
}
