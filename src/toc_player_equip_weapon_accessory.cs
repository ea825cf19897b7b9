/// <summary>An accessory was fitted at pos.</summary>
internal class toc_player_equip_weapon_accessory : toc_base {
    public int pos;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "equip_weapon_accessory"; } }
    public override string Name { get { return "toc_player_equip_weapon_accessory"; } }
    public override int Id { get { return 131125; } }

    /// <summary>
    /// This holds only pos and sid, 8 bytes in all. pos is a signed 32-bit value with no range
    /// check here.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        pos = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
