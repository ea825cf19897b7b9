/*
 * Decodes a UInt16-counted list of halo entries, each holding three Int32 fields, a Vector3 built
 * from three Singles and an Int32 end_time, and then the sid.
 */
using System.IO;
using UnityEngine;

public class p_halo_info
{
    public int actor_id;
    public int halo_id;
    public int camp;
    public Vector3 pos;
    public int end_time;
}
class toc_fight_halo_list : toc_base
{
    public p_halo_info[] halo_infos;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "halo_list"; } }
    public override string Name { get { return "toc_fight_halo_list"; } }
    public override int Id { get { return 262260; } }
    public override void Load(BinaryReader br)
    {
        // An entry is 28 bytes (4 + 4 + 4 + 12 + 4), so 3 halos read 2 + 84 bytes before the sid,
        // and the field reads must stay in this order.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_halo_info[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_halo_info();
            item0.actor_id = br.ReadInt32();
            item0.halo_id = br.ReadInt32();
            item0.camp = br.ReadInt32();
            item0.pos = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
            item0.end_time = br.ReadInt32();
            ary0[idx0] = item0;
        }
        this.halo_infos = ary0;
        this.sid = br.ReadUInt32();
    }
}
