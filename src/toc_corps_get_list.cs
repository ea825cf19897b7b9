/*
 * Decodes one page of corps summaries. Load reads three ints, then an unsigned 16-bit count of
 * p_corps_info_toc entries. Each entry is read field by field, the array goes to list, and sid is
 * read last.
 */
using System.IO;
internal class toc_corps_get_list :toc_base
{
	public int page;
	public int pages;
	public int start;
	public p_corps_info_toc[] list;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "get_list";}}
	public override string Name{ get{return "toc_corps_get_list";}}
	public override int Id{ get{return 458757;}}

	public override void Load(BinaryReader br)
	{
		// page, pages and start are taken as sent and are not checked against each other or
		// against the count.
		page= br.ReadInt32();
		pages= br.ReadInt32();
		start= br.ReadInt32();
		// The count of 0..65535 sets the array size. A zero count leaves list as an empty array.
		int list_cnt = br.ReadUInt16();
		p_corps_info_toc[] tmp_list = new p_corps_info_toc[list_cnt];
		for(int i=0;i<list_cnt;i++)
		{
			p_corps_info_toc tmp_p_corps_info_toc = new p_corps_info_toc();
			tmp_p_corps_info_toc.corps_id= br.ReadInt64();
			tmp_p_corps_info_toc.corps_name=LoadString(br);
			tmp_p_corps_info_toc.leader_id= br.ReadInt64();
			tmp_p_corps_info_toc.leader_name=LoadString(br);
			tmp_p_corps_info_toc.member_cnt= br.ReadInt32();
			tmp_p_corps_info_toc.level= br.ReadInt32();
			tmp_p_corps_info_toc.max_member= br.ReadInt32();
			tmp_p_corps_info_toc.fighting= br.ReadInt32();
			tmp_p_corps_info_toc.enter_level= br.ReadInt32();
			tmp_p_corps_info_toc.logo_pannel= br.ReadInt32();
			tmp_p_corps_info_toc.logo_icon= br.ReadInt32();
			tmp_p_corps_info_toc.logo_color= br.ReadInt32();
			tmp_list[i] = tmp_p_corps_info_toc;
		}
		list = tmp_list;
		// sid trails the list and must follow it.
		sid = br.ReadUInt32();
	}
}
