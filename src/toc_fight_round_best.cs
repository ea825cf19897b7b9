/*
 * Decodes a UInt16-counted list of p_round_best entries, each made of two strings from
 * toc_base.LoadString and an Int32 score, and then the sid.
 */
using System.IO;

public class p_round_best
{
    public string title;
    public string name;
    public int score;
}
class toc_fight_round_best : toc_base
{
    public p_round_best[] round_bests;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "round_best"; } }
    public override string Name { get { return "toc_fight_round_best"; } }
    public override int Id { get { return 262248; } }
    public override void Load(BinaryReader br)
    {
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_round_best[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_round_best();
            // title is read before name; because both use the same string reader, swapping these
            // two reads would swap the two fields without any error.
            item0.title = toc_base.LoadString(br);
            item0.name = toc_base.LoadString(br);
            item0.score = br.ReadInt32();
            ary0[idx0] = item0;
        }
        this.round_bests = ary0;
        this.sid = br.ReadUInt32();
    }
}
