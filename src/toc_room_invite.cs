/// <summary>An invitation into a room.</summary>
internal class toc_room_invite : toc_base {
    public string inviter;
    public int channel;
    public int room;
    public string rule;
    public string name;
    public string type;
    public int stage;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "invite"; } }
    public override string Name { get { return "toc_room_invite"; } }
    public override int Id { get { return 393231; } }

    /// <summary>
    /// Strings and Int32 values alternate in a fixed order: inviter, channel, room, rule, name,
    /// type, stage, then sid. Because string lengths vary, each read must stay in place for the
    /// later fields to line up.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        inviter = toc_base.LoadString(br);
        channel = br.ReadInt32();
        room = br.ReadInt32();
        rule = toc_base.LoadString(br);
        name = toc_base.LoadString(br);
        type = toc_base.LoadString(br);
        stage = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
