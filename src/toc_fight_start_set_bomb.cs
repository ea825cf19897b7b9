/// <summary>Someone started setting the bomb.</summary>
internal class toc_fight_start_set_bomb : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_set_bomb"; } }
    public override string Name { get { return "toc_fight_start_set_bomb"; } }
    public override int Id { get { return 262156; } }

    /// <summary>
    /// Carries only the 4-byte sid, so no field in this message names who started setting the bomb.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
