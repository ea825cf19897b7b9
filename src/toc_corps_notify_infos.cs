/*
 * Decodes a counted list of key/value notices, each with a string key and both a string and an int
 * value. sid comes after the list.
 */
using System.IO;
internal class toc_corps_notify_infos :toc_base
{
	/// <summary>
	/// str_val and int_val are both read for every entry, whatever the key, so both are always
	/// present.
	/// </summary>
	public class notify_info
	{
		public string key;
		public string str_val;
		public int int_val;
	}

	public notify_info[] list;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "notify_infos";}}
	public override string Name{ get{return "toc_corps_notify_infos";}}
	public override int Id{ get{return 458772;}}

	public override void Load(BinaryReader br)
	{
		int list_cnt = br.ReadUInt16();
		notify_info[] tmp_list = new notify_info[list_cnt];
		for(int i=0;i<list_cnt;i++)
		{
			notify_info tmp_notify_info = new notify_info();
			tmp_notify_info.key=LoadString(br);
			tmp_notify_info.str_val=LoadString(br);
			tmp_notify_info.int_val= br.ReadInt32();
			tmp_list[i] = tmp_notify_info;
		}
		list = tmp_list;
		sid = br.ReadUInt32();
	}
}
