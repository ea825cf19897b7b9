/// <summary>The hero sex changed.</summary>
internal class toc_player_set_hero_sex : toc_base {
    public int sex;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_hero_sex"; } }
    public override string Name { get { return "toc_player_set_hero_sex"; } }
    public override int Id { get { return 131221; } }

    /// <summary>
    /// Reads one Int32 sex value, then the trailing UInt32 sid. The code applies no range check, so
    /// any Int32 arrives as sent.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sex = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
