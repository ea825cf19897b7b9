/// <summary>Current corps match stage and week.</summary>
internal class toc_corpsmatch_stage : toc_base {
    public int stage;
    public int week;

    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "stage"; } }
    public override string Name { get { return "toc_corpsmatch_stage"; } }
    public override int Id { get { return 524290; } }

    public override void Load(System.IO.BinaryReader br) {
        // stage is read before week. Swapping these two lines would still compile and parse, but
        // would put each value into the other field.
        stage = br.ReadInt32();
        week = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
