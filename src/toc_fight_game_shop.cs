/// <summary>Result of an in-game shop purchase; ret 0 is success.</summary>
internal class toc_fight_game_shop : toc_base {
    public int shop_id;
    public int ret;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "game_shop"; } }
    public override string Name { get { return "toc_fight_game_shop"; } }
    public override int Id { get { return 262218; } }

    public override void Load(System.IO.BinaryReader br) {
        shop_id = br.ReadInt32();
        // shop_id comes first and ret second, two four-byte ints before sid; ret is kept as the
        // raw int read here.
        ret = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
