/// <summary>The stones were exchanged (PanelLotteryExchange closes); the counts arrive in the role's attributes.</summary>
internal class toc_player_new_exchange_lottery : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "new_exchange_lottery"; } }
    public override string Name { get { return "toc_player_new_exchange_lottery"; } }
    public override int Id { get { return 131143; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
