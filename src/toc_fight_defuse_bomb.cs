/// <summary>The bomb was defused.</summary>
internal class toc_fight_defuse_bomb : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "defuse_bomb"; } }
    public override string Name { get { return "toc_fight_defuse_bomb"; } }
    public override int Id { get { return 262161; } }

    public override void Load(System.IO.BinaryReader br) {
        // Has the same four-byte layout as toc_fight_bomb_burst, only sid, so only their Key, Name
        // and Id differ.
        sid = br.ReadUInt32();
    }
}
