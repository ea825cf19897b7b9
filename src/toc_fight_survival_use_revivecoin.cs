/// <summary>Actor from used a revive coin on actor.</summary>
internal class toc_fight_survival_use_revivecoin : toc_fight_base {
    public int actor;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "survival_use_revivecoin"; } }
    public override string Name { get { return "toc_fight_survival_use_revivecoin"; } }
    public override int Id { get { return 262194; } }

    /// <summary>
    /// Same 12-byte layout as toc_fight_start_rescue: the target actor first, then from and sid.
    /// actor and from are signed 4-byte integers; sid is unsigned.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        actor = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
