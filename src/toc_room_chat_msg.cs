/// <summary>A chat line in the room.</summary>
internal class toc_room_chat_msg : toc_base {
    public long id;
    public string name;
    public string msg;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "chat_msg"; } }
    public override string Name { get { return "toc_room_chat_msg"; } }
    public override int Id { get { return 393229; } }

    /// <summary>
    /// The sender id is a 64-bit Int64, then name and msg are both read by toc_base.LoadString,
    /// then sid. name must be read before msg.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt64();
        name = toc_base.LoadString(br);
        msg = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
