/// <summary>Confirms the role selection.</summary>
internal class toc_fight_select_role : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "select_role"; } }
    public override string Name { get { return "toc_fight_select_role"; } }
    public override int Id { get { return 262239; } }

    /// <summary>
    /// The body is only the 4-byte sid. This Load leaves any further bytes in the stream unread,
    /// and there are no other fields to fill.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
