/// <summary>The bomb was set; set_time is in milliseconds since the fight started.</summary>
internal class toc_fight_set_bomb : toc_base {
    public int set_time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "set_bomb"; } }
    public override string Name { get { return "toc_fight_set_bomb"; } }
    public override int Id { get { return 262158; } }

    public override void Load(System.IO.BinaryReader br) {
        set_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
