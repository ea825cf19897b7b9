/// <summary>An actor reloads.</summary>
internal class toc_fight_reload : toc_fight_base {
    public int reloadConut;
    public float reloadTime;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "reload"; } }
    public override string Name { get { return "toc_fight_reload"; } }
    public override int Id { get { return 262165; } }

    /// <summary>
    /// Reads reloadConut as a 4-byte integer and reloadTime as a 4-byte float, then from and sid,
    /// for a fixed 16-byte body. Because both are 4 bytes, swapping the first two reads would
    /// misread both without any error.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        reloadConut = br.ReadInt32();
        reloadTime = br.ReadSingle();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
