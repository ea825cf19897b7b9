/// <summary>Actor from praised player pid, who now has praised praises.</summary>
internal class toc_fight_praise : toc_fight_base {
    public long pid;
    public int praised;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "praise"; } }
    public override string Name { get { return "toc_fight_praise"; } }
    public override int Id { get { return 262202; } }

    /// <summary>
    /// Reads the 8-byte pid, the 4-byte praised, the 4-byte from and the 4-byte sid, for a fixed
    /// 20-byte body. pid is wider than from.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        pid = br.ReadInt64();
        praised = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
