/// <summary>An actor's life changed.</summary>
internal class toc_fight_actor_life : toc_base {
    public int id;
    /// <summary>
    /// life has the same name and int type as p_fight_role.life. Together with id it takes eight
    /// bytes before the trailing sid.
    /// </summary>
    public int life;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_life"; } }
    public override string Name { get { return "toc_fight_actor_life"; } }
    public override int Id { get { return 262226; } }

    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        life = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
