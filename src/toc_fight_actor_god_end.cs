/// <summary>End time of an actor's invulnerability.</summary>
internal class toc_fight_actor_god_end : toc_base {
    public int id;
    /// <summary>
    /// god_end is a plain int that matches p_fight_role.god_end in name and type.
    /// </summary>
    public int god_end;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_god_end"; } }
    public override string Name { get { return "toc_fight_actor_god_end"; } }
    public override int Id { get { return 262227; } }

    public override void Load(System.IO.BinaryReader br) {
        // id is read before god_end; both are four-byte ints.
        id = br.ReadInt32();
        god_end = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
