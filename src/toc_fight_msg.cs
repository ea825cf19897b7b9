/// <summary>A text message from the fight server.</summary>
internal class toc_fight_msg : toc_base {
    public string message;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "msg"; } }
    public override string Name { get { return "toc_fight_msg"; } }
    public override int Id { get { return 262146; } }

    public override void Load(System.IO.BinaryReader br) {
        // The text is read through toc_base.LoadString. How many bytes that call consumes decides
        // where the trailing 4-byte sid starts.
        message = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
