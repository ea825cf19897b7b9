/// <summary>The event whose reward was taken.</summary>
internal class toc_player_take_event_reward : toc_base {
    public int event_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "take_event_reward"; } }
    public override string Name { get { return "toc_player_take_event_reward"; } }
    public override int Id { get { return 131179; } }

    /// <summary>
    /// Reads one Int32 event_id, then the trailing UInt32 sid. The value is kept as sent, with no
    /// check that the event exists.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        event_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
