/// <summary>Whether the player may start a kick vote, with an optional reason.</summary>
internal class toc_fight_can_vote_kick : toc_base {
    public bool can_vote;
    public string msg;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "can_vote_kick"; } }
    public override string Name { get { return "toc_fight_can_vote_kick"; } }
    public override int Id { get { return 262186; } }

    public override void Load(System.IO.BinaryReader br) {
        can_vote = br.ReadBoolean();
        msg = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
