/// <summary>An actor left the fight.</summary>
internal class toc_fight_leave : toc_base {
    /// <summary>
    /// val is a plain int and the only payload; Load reads its four bytes before sid.
    /// </summary>
    public int val;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "leave"; } }
    public override string Name { get { return "toc_fight_leave"; } }
    public override int Id { get { return 262147; } }

    public override void Load(System.IO.BinaryReader br) {
        val = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
