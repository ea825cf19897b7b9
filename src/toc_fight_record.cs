/*
 * Decodes recorded fight data and then the sid. First comes a flat UInt16-counted list of
 * p_data_record entries. Then comes a jagged list of such lists. Each entry is a Single pass_time
 * followed by a string read with toc_base.LoadString.
 */
using System.IO;

class p_data_record
{
    public float pass_time;
    public string data;
}
class toc_fight_record : toc_base
{
    public p_data_record[] scene_data_record;
    public p_data_record[][] broadcast_records;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "record"; } }
    public override string Name { get { return "toc_fight_record"; } }
    public override int Id { get { return 262253; } }
    public override void Load(BinaryReader br)
    {
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_data_record[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_data_record();
            item0.pass_time = br.ReadSingle();
            item0.data = toc_base.LoadString(br);
            ary0[idx0] = item0;
        }
        this.scene_data_record = ary0;
        // The outer count gives the number of inner lists, and each inner list has its own UInt16
        // count. For 2 lists holding 1 and 0 entries, the reads are count 2, count 1, one record,
        // then count 0.
        var aryLength1 = (int)br.ReadUInt16();
        var ary1 = new p_data_record[aryLength1][];
        for (int idx1 = 0; idx1 < aryLength1; idx1++)
        {
            var aryLength2 = (int)br.ReadUInt16();
            var ary2 = new p_data_record[aryLength2];
            for (int idx2 = 0; idx2 < aryLength2; idx2++)
            {
                var item2 = new p_data_record();
                item2.pass_time = br.ReadSingle();
                item2.data = toc_base.LoadString(br);
                ary2[idx2] = item2;
            }
            ary1[idx1] = ary2;
        }
        this.broadcast_records = ary1;
        this.sid = br.ReadUInt32();
    }
}
