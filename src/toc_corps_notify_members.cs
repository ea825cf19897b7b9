/*
 * Decodes a counted list of member notices, each pairing a type string with a complete member
 * record. The record is read in the same thirteen-field order as the members in the snapshot
 * messages. The array goes to list, then sid is read.
 */
using System.IO;
internal class toc_corps_notify_members :toc_base
{
	/// <summary>
	/// Each element owns its own p_corps_member_toc, created new inside the loop.
	/// </summary>
	public class notify_member
	{
		public string type;
		public p_corps_member_toc member;
	}

	public notify_member[] list;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "notify_members";}}
	public override string Name{ get{return "toc_corps_notify_members";}}
	public override int Id{ get{return 458771;}}

	public override void Load(BinaryReader br)
	{
		int list_cnt = br.ReadUInt16();
		notify_member[] tmp_list = new notify_member[list_cnt];
		for(int i=0;i<list_cnt;i++)
		{
			notify_member tmp_notify_member = new notify_member();
			// type is read before the member fields, so it precedes them in each element's bytes.
			tmp_notify_member.type=LoadString(br);
			p_corps_member_toc tmp_member = new p_corps_member_toc();
			tmp_member.id= br.ReadInt64();
			tmp_member.name=LoadString(br);
			tmp_member.icon= br.ReadInt32();
			tmp_member.level= br.ReadInt32();
			tmp_member.vip_level= br.ReadInt32();
			tmp_member.logout_time= br.ReadInt32();
			tmp_member.qualifying_win= br.ReadInt32();
			tmp_member.member_type= br.ReadInt32();
			tmp_member.fighting= br.ReadInt32();
			tmp_member.week_fighting= br.ReadInt32();
			tmp_member.handle= br.ReadInt32();
			tmp_member.sex= br.ReadInt32();
			tmp_member.hero_type= br.ReadInt32();
			tmp_notify_member.member = tmp_member;
			tmp_list[i] = tmp_notify_member;
		}
		list = tmp_list;
		sid = br.ReadUInt32();
	}
}
