/*
 * Encodes quick_join in this order: channel, the rule string, a UInt16-counted list of rule
 * strings, source, then the sid.
 */
using System.IO;

class tos_joinroom_quick_join : tos_base {
	public int channel;
	public string rule;
	public string[] rulelist;
	public int source;
	public override string Typ { get { return "joinroom"; } }
	public override string Key { get { return "quick_join"; } }
	public override string Name { get { return "tos_joinroom_quick_join"; } }
	public override int Id { get { return 327683; } }
	public override void Save(BinaryWriter bw) {
		bw.Write(channel);
		SaveString(bw, rule);
		string[] v0 = rulelist;
		// rulelist is passed to Assert with a null test and a 32767 length limit before its count
		// is cast to ushort; an empty array writes a count of 0.
		Assert(v0 != null, "null value: this.rulelist", null);
		Assert(v0.Length <= 32767, "this.rulelist length out of range:", v0.Length);
		bw.Write((ushort)v0.Length);
		for (int i0 = 0; i0 < v0.Length; i0++) {
			SaveString(bw, v0[i0]);
		}
		bw.Write(source);
		bw.Write(sid);
	}
}
