/// <summary>The achievement whose reward was taken (the id of tos_player_get_achieve_reward).</summary>
internal class toc_player_get_achieve_reward : toc_base {
    public int id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_achieve_reward"; } }
    public override string Name { get { return "toc_player_get_achieve_reward"; } }
    public override int Id { get { return 131173; } }

    /// <summary>
    /// Holds a single 32-bit id followed by sid, 8 bytes in all. Load stores the id as is, whether
    /// zero or unknown, since it checks nothing.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
