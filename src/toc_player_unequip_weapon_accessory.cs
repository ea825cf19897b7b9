/// <summary>Confirms an accessory removal.</summary>
internal class toc_player_unequip_weapon_accessory : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "unequip_weapon_accessory"; } }
    public override string Name { get { return "toc_player_unequip_weapon_accessory"; } }
    public override int Id { get { return 131126; } }

    /// <summary>
    /// There are no payload fields; only the trailing UInt32 sid is read, so the message's arrival
    /// is the whole confirmation.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
