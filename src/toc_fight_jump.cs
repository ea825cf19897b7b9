/*
 * Decodes the fight jump message in this order: a float position with a ushort count, an Int32
 * type, the inherited from field, and the sid.
 */
using System.IO;


class toc_fight_jump : toc_fight_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "jump"; } }
	public override string Name { get { return "toc_fight_jump"; } }
	public override int Id { get { return 262167; } }


	public float[] pos;
	public int type;


	public override void Load(BinaryReader br)
	{
		int _pos_len = br.ReadUInt16();
		var _pos = new float[_pos_len];
		for (int i = 0; i < _pos_len; ++i) {
			_pos[i] = br.ReadSingle();
		}
		this.pos = _pos;
		this.type = br.ReadInt32();
		this.from = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}
}
