/// <summary>The corps left the legion.</summary>
internal class toc_legion_quit : toc_base {
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "quit"; } }
    public override string Name { get { return "toc_legion_quit"; } }
    public override int Id { get { return 655370; } }

    /// <summary>
    /// The body is the 4-byte sid alone. Typ places it with the other "legion" messages.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
