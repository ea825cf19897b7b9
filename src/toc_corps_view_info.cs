/// <summary>Reply to a corps view request; the panels pass it on to PanelCorpsView as it is.</summary>
internal class toc_corps_view_info : toc_base {
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "view_info"; } }
    public override string Name { get { return "toc_corps_view_info"; } }
    public override int Id { get { return 458769; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
