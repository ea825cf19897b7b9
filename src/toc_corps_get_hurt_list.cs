/*
 * Decodes a list of player id and hurt pairs followed by the sid; the nested p_hurt_info holds one
 * pair.
 */
using System.IO;

class toc_corps_get_hurt_list : toc_base
{
	public class p_hurt_info
	{
		public long player_id;

		public int hurt;
	}

	public toc_corps_get_hurt_list.p_hurt_info[] list;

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
			return "get_hurt_list";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_get_hurt_list";
		}
	}

	public override int Id
	{
		get
		{
			return 458791;
		}
	}

	public override void Load(BinaryReader br)
	{
		ushort num;
		// Each entry is a fixed 12 bytes, an Int64 id then an Int32 hurt, so a prefix of 3 is
		// followed by 36 bytes of entries before the 4-byte sid.
		toc_corps_get_hurt_list.p_hurt_info[] array = new toc_corps_get_hurt_list.p_hurt_info[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			toc_corps_get_hurt_list.p_hurt_info hurtInfo = new toc_corps_get_hurt_list.p_hurt_info();
			hurtInfo.player_id = br.ReadInt64();
			hurtInfo.hurt = br.ReadInt32();
			array[i] = hurtInfo;
		}
		this.list = array;
		this.sid = br.ReadUInt32();
	}
}
