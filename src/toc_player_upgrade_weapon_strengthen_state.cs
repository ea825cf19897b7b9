/// <summary>A weapon reached a new strengthen state.</summary>
internal class toc_player_upgrade_weapon_strengthen_state : toc_base {
    public int weapon_id;
    public int state;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "upgrade_weapon_strengthen_state"; } }
    public override string Name { get { return "toc_player_upgrade_weapon_strengthen_state"; } }
    public override int Id { get { return 131092; } }

    /// <summary>
    /// Reads weapon_id, then the new state, as two Int32 values, then sid. state uses the same
    /// Int32 encoding as the state field read for p_weapon_strength_info_toc in the strengthen
    /// messages.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        weapon_id = br.ReadInt32();
        state = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
