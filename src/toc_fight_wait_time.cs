/// <summary>Seconds left before the game starts.</summary>
internal class toc_fight_wait_time : toc_base {
    public int time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "wait_time"; } }
    public override string Name { get { return "toc_fight_wait_time"; } }
    public override int Id { get { return 262254; } }

    /// <summary>
    /// Reads time as a signed 4-byte count of seconds, then sid. Load stores the value unchanged;
    /// this class keeps no countdown of its own.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
