/*
 * Decodes the server's reply for creating a corps into one p_corps_data_toc, read from a
 * BinaryReader in a fixed field order. Load fills a local object: scalar fields first, then member
 * and applicant lists, more scalars, then a log list. Each list is preceded by an unsigned 16-bit
 * count. Only after everything is read does it publish the object to data, and it then reads the
 * trailing sid. Nothing in the stream marks where a field ends, so the read order must match the
 * sender exactly.
 */
using System.IO;
internal class toc_corps_create_corps :toc_base
{
	public p_corps_data_toc data;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "create_corps";}}
	public override string Name{ get{return "toc_corps_create_corps";}}
	/// <summary>
	/// Same value as tos_corps_create_corps.Id, so the request and this reply share one message
	/// number.
	/// </summary>
	public override int Id{ get{return 458753;}}

	/// <summary>
	/// BinaryReader reads integers little-endian. LoadString comes from toc_base. A stream that
	/// ends early makes a read throw before data is assigned, so the previous value of data stays
	/// in place.
	/// </summary>
	public override void Load(BinaryReader br)
	{
		p_corps_data_toc tmp_data = new p_corps_data_toc();
		tmp_data.corps_id= br.ReadInt64();
		tmp_data.legion_id= br.ReadInt64();
		tmp_data.level= br.ReadInt32();
		tmp_data.tribute= br.ReadInt32();
		tmp_data.name=LoadString(br);
		tmp_data.notice=LoadString(br);
		tmp_data.create_time= br.ReadInt32();
		tmp_data.creator_id= br.ReadInt64();
		tmp_data.creator_name=LoadString(br);
		tmp_data.leader_id= br.ReadInt64();
		tmp_data.leader_name=LoadString(br);
		// ReadUInt16 limits the count to 0..65535. For example, bytes 02 00 give two members, and
		// a count of zero gives an empty array rather than null.
		int member_list_cnt = br.ReadUInt16();
		p_corps_member_toc[] tmp_member_list = new p_corps_member_toc[member_list_cnt];
		for(int i=0;i<member_list_cnt;i++)
		{
			p_corps_member_toc tmp_p_corps_member_toc = new p_corps_member_toc();
			tmp_p_corps_member_toc.id= br.ReadInt64();
			tmp_p_corps_member_toc.name=LoadString(br);
			tmp_p_corps_member_toc.icon= br.ReadInt32();
			tmp_p_corps_member_toc.level= br.ReadInt32();
			tmp_p_corps_member_toc.vip_level= br.ReadInt32();
			tmp_p_corps_member_toc.logout_time= br.ReadInt32();
			tmp_p_corps_member_toc.qualifying_win= br.ReadInt32();
			tmp_p_corps_member_toc.member_type= br.ReadInt32();
			tmp_p_corps_member_toc.fighting= br.ReadInt32();
			tmp_p_corps_member_toc.week_fighting= br.ReadInt32();
			tmp_p_corps_member_toc.handle= br.ReadInt32();
			tmp_p_corps_member_toc.sex= br.ReadInt32();
			tmp_p_corps_member_toc.hero_type= br.ReadInt32();
			tmp_member_list[i] = tmp_p_corps_member_toc;
		}
		tmp_data.member_list = tmp_member_list;
		// Applicant records are shorter than member records. They have eight fields and skip
		// member_type, fighting, week_fighting, sex and hero_type, so the two loops cannot share a
		// reader.
		int apply_list_cnt = br.ReadUInt16();
		p_corps_apply_toc[] tmp_apply_list = new p_corps_apply_toc[apply_list_cnt];
		for(int i=0;i<apply_list_cnt;i++)
		{
			p_corps_apply_toc tmp_p_corps_apply_toc = new p_corps_apply_toc();
			tmp_p_corps_apply_toc.id= br.ReadInt64();
			tmp_p_corps_apply_toc.name=LoadString(br);
			tmp_p_corps_apply_toc.icon= br.ReadInt32();
			tmp_p_corps_apply_toc.level= br.ReadInt32();
			tmp_p_corps_apply_toc.vip_level= br.ReadInt32();
			tmp_p_corps_apply_toc.logout_time= br.ReadInt32();
			tmp_p_corps_apply_toc.qualifying_win= br.ReadInt32();
			tmp_p_corps_apply_toc.handle= br.ReadInt32();
			tmp_apply_list[i] = tmp_p_corps_apply_toc;
		}
		tmp_data.apply_list = tmp_apply_list;
		tmp_data.max_member= br.ReadInt32();
		tmp_data.fighting= br.ReadInt32();
		tmp_data.logo_pannel= br.ReadInt32();
		tmp_data.logo_icon= br.ReadInt32();
		tmp_data.logo_color= br.ReadInt32();
		tmp_data.enter_level= br.ReadInt32();
		// Each log entry mixes three LoadString values with three ints in a fixed interleaved
		// order. Swapping any two reads would misalign every later byte.
		int log_list_cnt = br.ReadUInt16();
		p_corps_log_toc[] tmp_log_list = new p_corps_log_toc[log_list_cnt];
		for(int i=0;i<log_list_cnt;i++)
		{
			p_corps_log_toc tmp_p_corps_log_toc = new p_corps_log_toc();
			tmp_p_corps_log_toc.log_type=LoadString(br);
			tmp_p_corps_log_toc.opr_name=LoadString(br);
			tmp_p_corps_log_toc.opr_type= br.ReadInt32();
			tmp_p_corps_log_toc.mbr_name=LoadString(br);
			tmp_p_corps_log_toc.log_time= br.ReadInt32();
			tmp_p_corps_log_toc.param= br.ReadInt32();
			tmp_log_list[i] = tmp_p_corps_log_toc;
		}
		tmp_data.log_list = tmp_log_list;
		// The object is assigned only here, after all nested lists are complete, so code reading
		// data never sees a half-filled snapshot.
		data = tmp_data;
		// sid follows the whole payload and must be read last.
		sid = br.ReadUInt32();
	}
}
