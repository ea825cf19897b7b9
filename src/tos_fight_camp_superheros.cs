/*
 * Pairs a request and a reply that share the same key and Id 262266. The request sends only the
 * sid. The reply decodes a UInt16-counted list of superhero_info pairs (actor, index) and then the
 * sid.
 */
using System.IO;

class tos_fight_camp_superheros : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "camp_superheros"; } }
    public override string Name { get { return "tos_fight_camp_superheros"; } }
    public override int Id { get { return 262266; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
class toc_fight_camp_superheros : toc_base
{
    /// <summary>
    /// Each instance is two Int32 values, read in actor then index order, so it takes 8 bytes on
    /// the wire.
    /// </summary>
    public class superhero_info
    {
        public int actor;
        public int index;
    }
    public superhero_info[] list;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "camp_superheros"; } }
    public override string Name { get { return "toc_fight_camp_superheros"; } }
    public override int Id { get { return 262266; } }
    public override void Load(BinaryReader br)
    {
        // A count of 3 reads 2 + 24 bytes before the sid, and a count of 0 gives an empty list.
        var aryLength0 = (int)br.ReadUInt16();
        var ary0 = new superhero_info[aryLength0];
        for (int idx0 = 0; idx0 < aryLength0; idx0++)
        {
            var item0 = new superhero_info();
            item0.actor = br.ReadInt32();
            item0.index = br.ReadInt32();
            ary0[idx0] = item0;
        }
        this.list = ary0;
        this.sid = br.ReadUInt32();
    }
}
