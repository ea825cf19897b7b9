/// <summary>A mission was added, changed or removed, as type says.</summary>
internal class toc_player_modify_mission : toc_base {
    public string type;
    public p_mission_data_toc mission;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "modify_mission"; } }
    public override string Name { get { return "toc_player_modify_mission"; } }
    public override int Id { get { return 131183; } }

    public override void Load(System.IO.BinaryReader br) {
        // type is a string read before the mission, and Load does not check its value. The block
        // that follows has the same 12-byte id, status, progress layout as entries in the mission
        // list.
        type = toc_base.LoadString(br);
        p_mission_data_toc __data1 = new p_mission_data_toc();
        __data1.id = br.ReadInt32();
        __data1.status = br.ReadInt32();
        __data1.progress = br.ReadInt32();
        mission = __data1;
        sid = br.ReadUInt32();
    }
}
