/// <summary>The legion capacity was enlarged.</summary>
internal class toc_legion_enlarge_capacity : toc_base {
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "enlarge_capacity"; } }
    public override string Name { get { return "toc_legion_enlarge_capacity"; } }
    public override int Id { get { return 655383; } }

    /// <summary>
    /// No payload besides the 4-byte sid. The message carries no capacity value, only the fact that
    /// the change happened.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
