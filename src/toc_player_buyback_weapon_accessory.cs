/// <summary>Coins returned for bought-back accessories.</summary>
internal class toc_player_buyback_weapon_accessory : toc_base {
    public int coin;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buyback_weapon_accessory"; } }
    public override string Name { get { return "toc_player_buyback_weapon_accessory"; } }
    public override int Id { get { return 131127; } }

    public override void Load(System.IO.BinaryReader br) {
        // coin is a signed 4-byte integer, stored as received, followed by sid. The body is always
        // 8 bytes, however many accessories were bought back.
        coin = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
