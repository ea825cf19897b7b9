/*
 * Encodes the fight jump message as pos, type and sid, sharing Key and Id 262167 with
 * toc_fight_jump.
 */
using System.IO;

class tos_fight_jump : tos_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "jump"; } }
	public override string Name { get { return "tos_fight_jump"; } }
	public override int Id { get { return 262167; } }


	public float[] pos;
	public int type;


	public override void Save(BinaryWriter bw)
	{
		var val_pos = this.pos; //float[] 坐标
		Assert(val_pos != null, "null value: this.pos");
		// pos must be non-null and hold at most 32767 entries to pass these Asserts before its
		// length is cast to ushort.
		Assert(val_pos.Length <= 32767, "this.pos length out of range:", val_pos.Length);
		bw.Write((ushort)val_pos.Length);
		for (int i = 0; i < val_pos.Length; i++) {
			bw.Write(val_pos[i]);
		}
		bw.Write(type); //int type
		bw.Write(sid); //uint32 sid
	}
}
