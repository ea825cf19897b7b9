/// <summary>Actor from threw a weapon; drop_uid is the dropped item.</summary>
internal class toc_fight_throw_weapon : toc_fight_base {
    public int drop_uid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "throw_weapon"; } }
    public override string Name { get { return "toc_fight_throw_weapon"; } }
    public override int Id { get { return 262208; } }

    /// <summary>
    /// drop_uid, from and sid are read as 4-byte values in that order, so a message of this type is
    /// always 12 bytes. It is identical in layout to toc_fight_throw_cfour.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        drop_uid = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
