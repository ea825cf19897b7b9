// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_room_clientstop : toc_base {
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "clientstop"; } }
    public override string Name { get { return "toc_room_clientstop"; } }
    public override int Id { get { return 393241; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
