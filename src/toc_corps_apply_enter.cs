/// <summary>Reply to a corps join request; the client only shows a tip.</summary>
internal class toc_corps_apply_enter : toc_base {
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "apply_enter"; } }
    public override string Name { get { return "toc_corps_apply_enter"; } }
    public override int Id { get { return 458758; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
