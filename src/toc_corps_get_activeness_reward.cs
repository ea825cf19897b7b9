/// <summary>The activeness reward the server has just granted.</summary>
internal class toc_corps_get_activeness_reward : toc_base {
    public int reward_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "get_activeness_reward"; } }
    /// <summary>
    /// Name is toc_ followed by Typ, an underscore and Key, so corps and get_activeness_reward give
    /// toc_corps_get_activeness_reward; keep the three in step when renaming.
    /// </summary>
    public override string Name { get { return "toc_corps_get_activeness_reward"; } }
    public override int Id { get { return 458786; } }

    public override void Load(System.IO.BinaryReader br) {
        reward_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
