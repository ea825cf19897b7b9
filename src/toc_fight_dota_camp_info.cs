/*
 * Decodes a UInt16-counted list of p_dota_camp_info records, each made of four Int32 fields read
 * in declaration order, and then the sid.
 */
using System.IO;

/// <summary>
/// Holds decoded values only and does no reading itself; toc_fight_dota_camp_info.Load creates and
/// fills each instance.
/// </summary>
class p_dota_camp_info
{
    public int camp;
    public int boss_buff_level;
    public int boss_revive_time;
    public int boss_revive_date;
}
class toc_fight_dota_camp_info : toc_base
{
    public p_dota_camp_info[] infos;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "dota_camp_info"; } }
    public override string Name { get { return "toc_fight_dota_camp_info"; } }
    public override int Id { get { return 262245; } }
    public override void Load(BinaryReader br)
    {
        // Each entry is 16 bytes, so a count of 3 reads 2 + 48 bytes before the sid, and a count
        // of 0 gives an empty array.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_dota_camp_info[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_dota_camp_info();
            item0.camp = br.ReadInt32();
            item0.boss_buff_level = br.ReadInt32();
            item0.boss_revive_time = br.ReadInt32();
            item0.boss_revive_date = br.ReadInt32();
            ary0[idx0] = item0;
        }
        this.infos = ary0;
        this.sid = br.ReadUInt32();
    }
}
