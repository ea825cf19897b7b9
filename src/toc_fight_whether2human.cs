/// <summary>Offers the zombie a return to human within time_limit seconds.</summary>
internal class toc_fight_whether2human : toc_base {
    public int time_limit;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "whether2human"; } }
    public override string Name { get { return "toc_fight_whether2human"; } }
    public override int Id { get { return 262222; } }

    /// <summary>
    /// Reads the four-byte time_limit, then the uint sid. There is no from field to read, because
    /// this class derives from toc_base and not from toc_fight_base.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        time_limit = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
