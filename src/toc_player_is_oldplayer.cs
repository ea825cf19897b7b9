/// <summary>Whether the player is a returning one and was invited.</summary>
internal class toc_player_is_oldplayer : toc_base {
    public int is_oldplayer;
    public int is_invited;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "is_oldplayer"; } }
    public override string Name { get { return "toc_player_is_oldplayer"; } }
    public override int Id { get { return 131187; } }

    /// <summary>
    /// Both flags arrive as 32-bit integers, not booleans, so readers see whatever value was sent.
    /// The message is 12 bytes with sid last.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        is_oldplayer = br.ReadInt32();
        is_invited = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
