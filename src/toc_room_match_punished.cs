/*
 * Decodes a counted list of punished players, each with an Int64 id, a name and an int
 * release_time. The list is stored in list, and the trailing sid is read after it.
 */
using System.IO;
internal class toc_room_match_punished :toc_base
{
	public class punish_info
	{
		public long player_id;
		public string name;
		public int release_time;
	}

	public punish_info[] list;

	public override string Typ{ get{return "room";}}
	public override string Key{ get{return "match_punished";}}
	public override string Name{ get{return "toc_room_match_punished";}}
	public override int Id{ get{return 393247;}}

	public override void Load(BinaryReader br)
	{
		int list_cnt = br.ReadUInt16();
		// The count is read unsigned from two bytes. Zero gives an empty array, not null.
		punish_info[] tmp_list = new punish_info[list_cnt];
		for(int i=0;i<list_cnt;i++)
		{
			punish_info tmp_punish_info = new punish_info();
			tmp_punish_info.player_id= br.ReadInt64();
			tmp_punish_info.name=LoadString(br);
			tmp_punish_info.release_time= br.ReadInt32();
			tmp_list[i] = tmp_punish_info;
		}
		list = tmp_list;
		sid = br.ReadUInt32();
	}
}
