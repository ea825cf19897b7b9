/// <summary>The mission whose reward was taken (the mission_id of tos_player_get_mission_reward).</summary>
internal class toc_player_get_mission_reward : toc_base {
    public int mission_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_mission_reward"; } }
    public override string Name { get { return "toc_player_get_mission_reward"; } }
    public override int Id { get { return 131184; } }

    /// <summary>
    /// Holds one 32-bit mission_id then sid, 8 bytes in all. A zero or unknown id is stored as is,
    /// since Load checks nothing.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        mission_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
