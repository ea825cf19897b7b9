/// <summary>Start time of the final phase.</summary>
internal class toc_fight_final_time : toc_base {
    public int final_time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "final_time"; } }
    public override string Name { get { return "toc_fight_final_time"; } }
    public override int Id { get { return 262236; } }

    public override void Load(System.IO.BinaryReader br) {
        // final_time is a four-byte signed int; toc_fight_game_start_time carries its time the
        // same way.
        final_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
