/*
 * Decodes a corps message of three leading Int32 values, a list of applicant records and a
 * trailing sid. Load reads each field in one fixed order, so this order must match the sender's
 * byte for byte.
 */
using System.IO;

internal class toc_corps_apply_list : toc_base
{
	public int page;

	public int start;

	public int count;

	public p_corps_apply_toc[] list;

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
			return "apply_list";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_apply_list";
		}
	}

	public override int Id
	{
		get
		{
			return 458794;
		}
	}

	public override void Load(BinaryReader br)
	{
		this.page = br.ReadInt32();
		this.start = br.ReadInt32();
		this.count = br.ReadInt32();
		ushort num;
		// The list length is a UInt16 prefix, so there are at most 65535 entries; a zero prefix
		// yields an empty array rather than null.
		p_corps_apply_toc[] array = new p_corps_apply_toc[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			p_corps_apply_toc applicant = new p_corps_apply_toc();
			applicant.id = br.ReadInt64();
			applicant.name = toc_base.LoadString(br);
			applicant.icon = br.ReadInt32();
			applicant.level = br.ReadInt32();
			applicant.vip_level = br.ReadInt32();
			applicant.logout_time = br.ReadInt32();
			applicant.qualifying_win = br.ReadInt32();
			applicant.handle = br.ReadInt32();
			array[i] = applicant;
		}
		this.list = array;
		this.sid = br.ReadUInt32();
	}
}
