/// <summary>Actor from started rescuing actor.</summary>
internal class toc_fight_start_rescue : toc_fight_base {
    /// <summary>
    /// Target of the rescue. It is read before from, the rescuing actor.
    /// </summary>
    public int actor;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_rescue"; } }
    public override string Name { get { return "toc_fight_start_rescue"; } }
    public override int Id { get { return 262190; } }

    /// <summary>
    /// The body is 12 bytes: actor, from and sid, 4 bytes each.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        actor = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
