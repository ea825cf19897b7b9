/// <summary>A rescue stopped.</summary>
internal class toc_fight_stop_rescue : toc_base {
    public int actor;
    public int remain_time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stop_rescue"; } }
    public override string Name { get { return "toc_fight_stop_rescue"; } }
    public override int Id { get { return 262191; } }

    /// <summary>
    /// Unlike toc_fight_start_rescue, this class derives from toc_base and reads no from. It reads
    /// actor and remain_time, two 4-byte integers, then sid: 12 bytes.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        actor = br.ReadInt32();
        remain_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
