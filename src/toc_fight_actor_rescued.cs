/// <summary>An actor was rescued by another.</summary>
internal class toc_fight_actor_rescued : toc_base {
    public int actor;
    public int rescuer;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_rescued"; } }
    public override string Name { get { return "toc_fight_actor_rescued"; } }
    public override int Id { get { return 262193; } }

    public override void Load(System.IO.BinaryReader br) {
        // actor is read before rescuer. Both are ints, so swapping the reads would not fail but
        // would exchange the two actors.
        actor = br.ReadInt32();
        rescuer = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
