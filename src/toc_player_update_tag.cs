/// <summary>One tag changed.</summary>
internal class toc_player_update_tag : toc_base {
    public int tag_id;
    public int value;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "update_tag"; } }
    public override string Name { get { return "toc_player_update_tag"; } }
    public override int Id { get { return 131204; } }

    /// <summary>
    /// Reads tag_id, then value, as Int32 values, the same pair layout each entry of
    /// toc_player_tag_list uses, followed by sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        tag_id = br.ReadInt32();
        value = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
