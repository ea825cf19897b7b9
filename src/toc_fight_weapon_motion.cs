/// <summary>A weapon motion of another actor.</summary>
internal class toc_fight_weapon_motion : toc_fight_base {
    public int weapon_id;
    public int motion;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "weapon_motion"; } }
    public override string Name { get { return "toc_fight_weapon_motion"; } }
    public override int Id { get { return 262216; } }

    /// <summary>
    /// Reads weapon_id, motion, from and sid, four 4-byte values, for a 16-byte body. weapon_id
    /// comes before motion, and both come before from, the acting actor.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        weapon_id = br.ReadInt32();
        motion = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
