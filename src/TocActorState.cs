/*
 * Decodes the fight actorstate message: a list of actor records with a ushort count in front, read
 * from a BinaryReader, then the sid. Each actor carries position floats and a nested buff list.
 * Load reads every field strictly in wire order, so this layout must match the sender's bytes
 * exactly.
 */
using System.IO;


/// <summary>
/// One timed buff on an actor, read as three consecutive Int32 values (12 bytes per entry).
/// toc_fight_game_info and toc_fight_join reuse it for their roles.
/// </summary>
public class p_actor_buff_toc
{
	public int buff_id;
	public int start_time;
	public int end_time;
}

class toc_fight_actorstate : toc_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actorstate"; } }
	public override string Name { get { return "toc_fight_actorstate"; } }
	public override int Id { get { return 262175; } }


	public p_actor_state_toc[] list;

	public override void Load(BinaryReader br)
	{
		// Counts are unsigned 16-bit, so a list holds 0 to 65535 entries. A count of 0 gives an
		// empty array, not null.
		ushort __list_len = br.ReadUInt16();
		var __list = new p_actor_state_toc[__list_len];
		for (int i = 0; i < __list_len; ++i) {
			var elem = new p_actor_state_toc();
			elem.id = br.ReadInt32();
			elem.life = br.ReadInt32();
			int __elem_pos_len = br.ReadUInt16();
			var __elem_pos = new float[__elem_pos_len];
			for (int j = 0; j < __elem_pos_len; ++j) {
				__elem_pos[j] = br.ReadSingle();
			}
			elem.pos = __elem_pos;
			elem.state = br.ReadInt32();
			elem.camp = br.ReadInt32();
			elem.god_end = br.ReadInt32();
			elem.immune = br.ReadInt32();
			elem.actor_type = br.ReadInt32();
			elem.fight_level = br.ReadInt32();
			int __elem_buff_list_len = br.ReadUInt16();
			var __elem_buff_list = new p_actor_buff_toc[__elem_buff_list_len];
			for (int j = 0; j < __elem_buff_list_len; ++j) {
				var __elem_buff_list_elem = new p_actor_buff_toc();
				__elem_buff_list_elem.buff_id = br.ReadInt32();
				__elem_buff_list_elem.start_time = br.ReadInt32();
				__elem_buff_list_elem.end_time = br.ReadInt32();
			__elem_buff_list[j] = __elem_buff_list_elem;
			}
			elem.buff_list = __elem_buff_list;
			__list[i] = elem;
		}
		this.list = __list;
		this.sid = br.ReadUInt32();
	}
}
