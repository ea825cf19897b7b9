/*
 * Decodes a corps mission snapshot: a list of p_corps_mission records, an activeness value, a list
 * of Int32 values and one member_info record, then the sid. toc_corps_notify_mission reads single
 * p_corps_mission records with this same field layout, so the two Load methods must change
 * together.
 */
using System.IO;

internal class p_corps_mission
{
	public int id;

	public int type;

	public int status;

	public int progress;

	public int partake;

	public string finisher;
}

internal class toc_corps_mission_data : toc_base
{
	public class member_info
	{
		public long id;

		public string name;

		public int icon;
	}

	public p_corps_mission[] mission_list;

	public int activeness;

	public int[] rewarded_list;

	public toc_corps_mission_data.member_info last_star;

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
			return "mission_data";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_mission_data";
		}
	}

	public override int Id
	{
		get
		{
			return 458784;
		}
	}

	public override void Load(BinaryReader br)
	{
		ushort num;
		p_corps_mission[] array = new p_corps_mission[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			p_corps_mission mission = new p_corps_mission();
			mission.id = br.ReadInt32();
			mission.type = br.ReadInt32();
			mission.status = br.ReadInt32();
			mission.progress = br.ReadInt32();
			mission.partake = br.ReadInt32();
			mission.finisher = toc_base.LoadString(br);
			array[i] = mission;
		}
		this.mission_list = array;
		this.activeness = br.ReadInt32();
		int rewardedCount;
		// This second list has its own UInt16 count and holds bare Int32 values of 4 bytes each;
		// for example, a prefix of 2 is followed by 8 bytes.
		int[] rewarded = new int[(int)(rewardedCount = (int)br.ReadUInt16())];
		for (int j = 0; j < rewardedCount; j++)
		{
			rewarded[j] = br.ReadInt32();
		}
		this.rewarded_list = rewarded;
		// last_star is read unconditionally, so it is never null after Load.
		toc_corps_mission_data.member_info star = new toc_corps_mission_data.member_info();
		star.id = br.ReadInt64();
		star.name = toc_base.LoadString(br);
		star.icon = br.ReadInt32();
		this.last_star = star;
		this.sid = br.ReadUInt32();
	}
}
