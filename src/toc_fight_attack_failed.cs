/// <summary>An infection attack failed on its target.</summary>
internal class toc_fight_attack_failed : toc_base {
    public int from_id;
    public int actor_id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "attack_failed"; } }
    public override string Name { get { return "toc_fight_attack_failed"; } }
    public override int Id { get { return 262238; } }

    public override void Load(System.IO.BinaryReader br) {
        // from_id comes first and actor_id second; the pair is read as two four-byte ints before
        // sid, eight payload bytes.
        from_id = br.ReadInt32();
        actor_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
