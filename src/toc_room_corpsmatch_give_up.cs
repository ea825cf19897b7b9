/// <summary>The corps match was given up.</summary>
internal class toc_room_corpsmatch_give_up : toc_base {
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "corpsmatch_give_up"; } }
    public override string Name { get { return "toc_room_corpsmatch_give_up"; } }
    public override int Id { get { return 393244; } }

    /// <summary>
    /// Carries no fields of its own; only the trailing UInt32 sid is read, as in the other
    /// field-less messages.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
