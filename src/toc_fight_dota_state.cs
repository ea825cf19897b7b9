/// <summary>An actor's coins, supply points and buff levels in dota mode.</summary>
internal class toc_fight_dota_state : toc_base {
    public int actor_id;
    public int revivecoin;
    public int supplypoint;
    public int attack_buff;
    public int survival_buff;
    public int cure_buff;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "dota_state"; } }
    public override string Name { get { return "toc_fight_dota_state"; } }
    public override int Id { get { return 262246; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads six ints in declared order, 24 bytes, then sid. The three buff levels come last,
        // as attack, survival and cure, so a new field needs its read inserted at the same place.
        actor_id = br.ReadInt32();
        revivecoin = br.ReadInt32();
        supplypoint = br.ReadInt32();
        attack_buff = br.ReadInt32();
        survival_buff = br.ReadInt32();
        cure_buff = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
