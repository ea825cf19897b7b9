/// <summary>Lottery exchange points.</summary>
internal class toc_player_exchange_points : toc_base {
    public int op_code;
    public int points;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "exchange_points"; } }
    public override string Name { get { return "toc_player_exchange_points"; } }
    public override int Id { get { return 131145; } }

    /// <summary>
    /// Reads op_code, then points, then sid, 12 bytes in all. Load keeps both values as sent and
    /// does not check op_code before storing points.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        op_code = br.ReadInt32();
        points = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
