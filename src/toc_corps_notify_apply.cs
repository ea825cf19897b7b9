/*
 * Decodes one applicant notice: a type string followed by a single p_corps_apply_toc. The
 * applicant record has no count prefix, and sid ends the message.
 */
using System.IO;
internal class toc_corps_notify_apply :toc_base
{
	public string type;
	public p_corps_apply_toc apply;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "notify_apply";}}
	public override string Name{ get{return "toc_corps_notify_apply";}}
	public override int Id{ get{return 458770;}}

	public override void Load(BinaryReader br)
	{
		type=LoadString(br);
		// Same eight-field applicant layout used inside the corps snapshot messages.
		p_corps_apply_toc tmp_apply = new p_corps_apply_toc();
		tmp_apply.id= br.ReadInt64();
		tmp_apply.name=LoadString(br);
		tmp_apply.icon= br.ReadInt32();
		tmp_apply.level= br.ReadInt32();
		tmp_apply.vip_level= br.ReadInt32();
		tmp_apply.logout_time= br.ReadInt32();
		tmp_apply.qualifying_win= br.ReadInt32();
		tmp_apply.handle= br.ReadInt32();
		apply = tmp_apply;
		sid = br.ReadUInt32();
	}
}
