/*
 * Decodes a list of corps log entries into p_corps_log_toc records, using the same entry layout as
 * the snapshot messages. An unsigned 16-bit count comes first and sid comes last.
 */
using System.IO;
internal class toc_corps_notify_logs :toc_base
{
	public p_corps_log_toc[] list;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "notify_logs";}}
	public override string Name{ get{return "toc_corps_notify_logs";}}
	public override int Id{ get{return 458773;}}

	public override void Load(BinaryReader br)
	{
		// Each entry reads three strings and three ints in a fixed order. A count of 0 gives an
		// empty array.
		int list_cnt = br.ReadUInt16();
		p_corps_log_toc[] tmp_list = new p_corps_log_toc[list_cnt];
		for(int i=0;i<list_cnt;i++)
		{
			p_corps_log_toc tmp_p_corps_log_toc = new p_corps_log_toc();
			tmp_p_corps_log_toc.log_type=LoadString(br);
			tmp_p_corps_log_toc.opr_name=LoadString(br);
			tmp_p_corps_log_toc.opr_type= br.ReadInt32();
			tmp_p_corps_log_toc.mbr_name=LoadString(br);
			tmp_p_corps_log_toc.log_time= br.ReadInt32();
			tmp_p_corps_log_toc.param= br.ReadInt32();
			tmp_list[i] = tmp_p_corps_log_toc;
		}
		list = tmp_list;
		sid = br.ReadUInt32();
	}
}
