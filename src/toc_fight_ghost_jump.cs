/// <summary>A ghost jumped and is visible or not.</summary>
internal class toc_fight_ghost_jump : toc_fight_base {
    public bool visible;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "ghost_jump"; } }
    public override string Name { get { return "toc_fight_ghost_jump"; } }
    public override int Id { get { return 262241; } }

    public override void Load(System.IO.BinaryReader br) {
        // As in toc_fight_atk, the class's own field comes first and the inherited from after it:
        // one byte, then four, then sid.
        visible = br.ReadBoolean();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
