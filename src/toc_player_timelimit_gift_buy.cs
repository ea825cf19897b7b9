/// <summary>The time-limited gift entry just bought.</summary>
internal class toc_player_timelimit_gift_buy : toc_base {
    public string reward_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "timelimit_gift_buy"; } }
    public override string Name { get { return "toc_player_timelimit_gift_buy"; } }
    public override int Id { get { return 131217; } }

    /// <summary>
    /// reward_id is a string read through toc_base.LoadString rather than an Int32. It is followed
    /// by the trailing UInt32 sid and nothing else.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        reward_id = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
