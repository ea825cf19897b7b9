/// <summary>Result of a chat request to player pid.</summary>
internal class toc_player_chat : toc_base {
    public int err_code;
    public long pid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "chat"; } }
    public override string Name { get { return "toc_player_chat"; } }
    public override int Id { get { return 131082; } }

    /// <summary>
    /// Reads a fixed 16 bytes: a 4-byte err_code, an 8-byte pid, then the 4-byte sid. Swapping any
    /// two reads would misalign the rest.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        err_code = br.ReadInt32();
        pid = br.ReadInt64();
        sid = br.ReadUInt32();
    }
}
