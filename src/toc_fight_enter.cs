/// <summary>Entry into a fight: the battle server address and the match settings.</summary>
internal class toc_fight_enter : toc_base {
    public string server_addr;
    public int server_port;
    public int map;
    public string rule;
    public string type;
    public int myid;
    public uint rhd;
    public uint rid;
    public bool auto_aim;
    public bool has_zombie_cloth;
    public bool has_zombie_blade;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "enter"; } }
    public override string Name { get { return "toc_fight_enter"; } }
    public override int Id { get { return 262171; } }

    public override void Load(System.IO.BinaryReader br) {
        // Strings are read through toc_base.LoadString, which decides how many bytes each takes.
        // The ints and flags after them line up only if it consumes exactly the string's bytes.
        server_addr = toc_base.LoadString(br);
        server_port = br.ReadInt32();
        map = br.ReadInt32();
        rule = toc_base.LoadString(br);
        type = toc_base.LoadString(br);
        myid = br.ReadInt32();
        // rhd and rid are read with ReadUInt32, so they are unsigned, unlike the other ints here.
        rhd = br.ReadUInt32();
        rid = br.ReadUInt32();
        // Three one-byte booleans follow in a row: auto_aim, has_zombie_cloth, has_zombie_blade.
        auto_aim = br.ReadBoolean();
        has_zombie_cloth = br.ReadBoolean();
        has_zombie_blade = br.ReadBoolean();
        sid = br.ReadUInt32();
    }
}
