/// <summary>Master points gained this game.</summary>
internal class toc_master_grade_get_point : toc_base {
    public int point;

    public override string Typ { get { return "master"; } }
    public override string Key { get { return "grade_get_point"; } }
    public override string Name { get { return "toc_master_grade_get_point"; } }
    public override int Id { get { return 589839; } }

    /// <summary>
    /// Reads point as a signed 4-byte integer and then sid, for an 8-byte body. The value is stored
    /// exactly as sent.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        point = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
