/// <summary>An actor's immunity changed.</summary>
internal class toc_fight_actor_immune : toc_base {
    public int id;
    /// <summary>
    /// immune is an int, not a bool, matching p_fight_role.immune. Load reads it with ReadInt32
    /// after id, then reads sid.
    /// </summary>
    public int immune;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_immune"; } }
    public override string Name { get { return "toc_fight_actor_immune"; } }
    public override int Id { get { return 262232; } }

    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        immune = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
