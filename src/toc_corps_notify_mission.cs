/*
 * Decodes one p_corps_mission record plus an activeness value and the sid, using the same record
 * layout as toc_corps_mission_data.
 */
using System.ComponentModel;
using System.IO;

class toc_corps_notify_mission : toc_base
{
	public p_corps_mission mission;
	
	/// <summary>
	/// DefaultValue is only metadata; Load still always reads activeness from the stream and
	/// assigns it.
	/// </summary>
	[DefaultValue(0)]
	public int activeness;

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
			return "notify_mission";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_notify_mission";
		}
	}

	public override int Id
	{
		get
		{
			return 458785;
		}
	}

	public override void Load(BinaryReader br)
	{
		p_corps_mission loaded = new p_corps_mission();
		loaded.id = br.ReadInt32();
		loaded.type = br.ReadInt32();
		loaded.status = br.ReadInt32();
		loaded.progress = br.ReadInt32();
		loaded.partake = br.ReadInt32();
		loaded.finisher = toc_base.LoadString(br);
		this.mission = loaded;
		this.activeness = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}
}
