/// <summary>An actor crouched.</summary>
internal class toc_fight_crouch : toc_fight_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "crouch"; } }
    public override string Name { get { return "toc_fight_crouch"; } }
    public override int Id { get { return 262169; } }

    public override void Load(System.IO.BinaryReader br) {
        // Only the inherited from field is read, then sid; this class declares no fields of its
        // own.
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
