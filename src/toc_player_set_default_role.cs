/// <summary>The default role of a camp changed.</summary>
internal class toc_player_set_default_role : toc_base {
    public int camp;
    public int role_uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_default_role"; } }
    public override string Name { get { return "toc_player_set_default_role"; } }
    public override int Id { get { return 131080; } }

    /// <summary>
    /// Reads camp, then role_uid, as two Int32 values, then the trailing sid. Swapping the two
    /// reads would silently exchange camp and role.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        camp = br.ReadInt32();
        role_uid = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
