/// <summary>A weapon training slot stopped and what it gained.</summary>
internal class toc_player_stop_weapon_train : toc_base {
    public int index;
    public int gain_exp;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "stop_weapon_train"; } }
    public override string Name { get { return "toc_player_stop_weapon_train"; } }
    public override int Id { get { return 131090; } }

    /// <summary>
    /// Reads the slot index and the experience gained as two Int32 values, then sid. index is not
    /// checked against any slot list here.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        index = br.ReadInt32();
        gain_exp = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
