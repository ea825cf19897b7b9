/// <summary>Corrects the life of an actor after a rejected attack.</summary>
internal class toc_fight_atk_wrong : toc_fight_base {
    public int life;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "atk_wrong"; } }
    public override string Name { get { return "toc_fight_atk_wrong"; } }
    public override int Id { get { return 262203; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads life first, then the inherited from, then sid. This class does not call
        // toc_fight_base.Load, which reads from first, so reading in that order here would swap
        // life and from.
        life = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
