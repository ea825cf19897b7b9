/*
 * Decodes a fight message from the BinaryReader in wire order: two Int32 values (from, skill),
 * then a jagged float array, then the sid.
 */
using System.IO;

class toc_fight_ai_skill : toc_base
{
    public int from;
    public int skill;
    public float[][] targets;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "ai_skill"; } }
    public override string Name { get { return "toc_fight_ai_skill"; } }
    public override int Id { get { return 262244; } }
    public override void Load(BinaryReader br)
    {
        var from1 = br.ReadInt32();
        var skill1 = br.ReadInt32();
        // Each row has its own UInt16 count, so rows may differ in length, and one row of 3 floats
        // takes 2 + 12 = 14 bytes.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new float[aryLength0][];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var aryLength1 = (int)br.ReadUInt16();
            var ary1 = new float[aryLength1];
            for (int idx1 = 0; idx1 < aryLength1; idx1++)
            {
                ary1[idx1] = br.ReadSingle();
            }
            ary0[idx0] = ary1;
        }
        // Fields are assigned only after the whole array is read, so a stream that runs out inside
        // the array throws before from, skill or targets change.
        this.from = from1;
        this.skill = skill1;
        targets = ary0;
        this.sid = br.ReadUInt32();
    }
}
