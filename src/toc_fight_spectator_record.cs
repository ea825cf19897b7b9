/*
 * Decodes a two-level list followed by the sid. Each p_spectator_record holds an actor_id and its
 * own UInt16-counted array of p_spectator_detail entries.
 */
using System.IO;

/// <summary>
/// Its fields come off the wire as three Int32 values, a string from toc_base.LoadString, and then
/// an Int64 player_id, in that order.
/// </summary>
class p_spectator_detail
{
    public int damage;
    public int hit_position;
    public int killed_by_who;
    public string damage_name;
    public long player_id;
}
class p_spectator_record
{
    public int actor_id;
    public p_spectator_detail[] detail_info;
}
class toc_fight_spectator_record : toc_base
{
    public p_spectator_record[] list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "spectator_record"; } }
    public override string Name { get { return "toc_fight_spectator_record"; } }
    public override int Id { get { return 262265; } }
    public override void Load(BinaryReader br)
    {
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new p_spectator_record[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new p_spectator_record();
            item0.actor_id = br.ReadInt32();
            // An actor's detail count is read right after its actor_id, so all of one actor's
            // details are consumed before the next actor_id begins.
            var aryLength1 = (int)br.ReadUInt16();
            var ary1 = new p_spectator_detail[aryLength1];
            for (int idx1 = 0; idx1 < aryLength1; idx1++)
            {
                var item1 = new p_spectator_detail();
                item1.damage = br.ReadInt32();
                item1.hit_position = br.ReadInt32();
                item1.killed_by_who = br.ReadInt32();
                item1.damage_name = toc_base.LoadString(br);
                item1.player_id = br.ReadInt64();
                ary1[idx1] = item1;
            }
            item0.detail_info = ary1;
            ary0[idx0] = item0;
        }
        this.list = ary0;
        this.sid = br.ReadUInt32();
    }
}
