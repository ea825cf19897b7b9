/// <summary>Another corps' public record (the fields of the corps list entry and its notice); the panels pass it on to PanelCorpsView as it is.</summary>
internal class toc_corps_view_info : toc_base {
    public long corps_id;
    public string name;
    public string leader_name;
    public int member_cnt;
    public int level;
    public int max_member;
    public int fighting;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
    public string notice;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "view_info"; } }
    public override string Name { get { return "toc_corps_view_info"; } }
    public override int Id { get { return 458769; } }

    public override void Load(System.IO.BinaryReader br) {
        corps_id = br.ReadInt64();
        name = toc_base.LoadString(br);
        leader_name = toc_base.LoadString(br);
        member_cnt = br.ReadInt32();
        level = br.ReadInt32();
        max_member = br.ReadInt32();
        fighting = br.ReadInt32();
        logo_pannel = br.ReadInt32();
        logo_icon = br.ReadInt32();
        logo_color = br.ReadInt32();
        notice = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
