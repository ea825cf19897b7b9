/// <summary>Matching time of the room; 0 means matching was cancelled.</summary>
internal class toc_room_match_time : toc_base {
    public long id;
    public string name;
    public int match_time;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "match_time"; } }
    public override string Name { get { return "toc_room_match_time"; } }
    public override int Id { get { return 393243; } }

    /// <summary>
    /// Load reads in a fixed wire order: the 8-byte id, then a string through LoadString, then the
    /// 4-byte match_time, then the 4-byte unsigned sid last. Reordering these reads shifts every
    /// later field.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt64();
        name = toc_base.LoadString(br);
        match_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
