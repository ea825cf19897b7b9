/// <summary>Setting the bomb stopped.</summary>
internal class toc_fight_stop_set_bomb : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stop_set_bomb"; } }
    public override string Name { get { return "toc_fight_stop_set_bomb"; } }
    public override int Id { get { return 262157; } }

    /// <summary>
    /// Same body as toc_fight_start_set_bomb, only the 4-byte sid. The two differ only in Id, Key
    /// and Name.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
