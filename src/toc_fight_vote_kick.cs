/// <summary>Kick vote progress.</summary>
internal class toc_fight_vote_kick : toc_base {
    public int pro;
    public int con;
    public int remainder_sec;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "vote_kick"; } }
    public override string Name { get { return "toc_fight_vote_kick"; } }
    public override int Id { get { return 262188; } }

    /// <summary>
    /// Reads pro, con and remainder_sec as signed 4-byte integers, then sid, for a fixed 16-byte
    /// body. Load keeps each value as read, including negatives.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        pro = br.ReadInt32();
        con = br.ReadInt32();
        remainder_sec = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
