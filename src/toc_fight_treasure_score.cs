/*
 * Decodes per-camp scores: a UInt16 count, then a 32-bit camp and a 32-bit score per entry, then
 * the sid.
 */
using System.IO;

class toc_fight_treasure_score : toc_base {
	public class treasure_score {
		public int camp;
		public int score;
	}

	public treasure_score[] list;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "treasure_score"; } }
	public override string Name { get { return "toc_fight_treasure_score"; } }
	public override int Id { get { return 262273; } }
	public override void Load(BinaryReader br) {
		int n0 = br.ReadUInt16();
		treasure_score[] v0 = new treasure_score[n0];
		for (int i0 = 0; i0 < n0; i0++) {
			treasure_score v1 = new treasure_score();
			// Example: a count of 2 followed by (1, 30) and (2, 45) gives camp 1 with score 30 and
			// camp 2 with score 45.
			v1.camp = br.ReadInt32();
			v1.score = br.ReadInt32();
			v0[i0] = v1;
		}
		list = v0;
		sid = br.ReadUInt32();
	}
}
