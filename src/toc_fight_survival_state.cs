/// <summary>Survival mode coins, supplies, boxes and rounds.</summary>
internal class toc_fight_survival_state : toc_base {
    public int revivecoin;
    public int supplypoint;
    public int survival_buff;
    public int total_box;
    /// <summary>
    /// Sent as its own value next to total_box. Load stores both exactly as read.
    /// </summary>
    public int remain_box;
    public int total_round;
    public int stage_level;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "survival_state"; } }
    public override string Name { get { return "toc_fight_survival_state"; } }
    public override int Id { get { return 262197; } }

    /// <summary>
    /// Reads seven 4-byte integers in declaration order, then sid, for a fixed 32-byte body. A new
    /// field has to be read at the same position the sender writes it, or every later field shifts.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        revivecoin = br.ReadInt32();
        supplypoint = br.ReadInt32();
        survival_buff = br.ReadInt32();
        total_box = br.ReadInt32();
        remain_box = br.ReadInt32();
        total_round = br.ReadInt32();
        stage_level = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
