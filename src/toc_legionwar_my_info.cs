/// <summary>The player's own side in the legion war: his legion and contribution (as p_legionwar_fighter carries them).</summary>
internal class toc_legionwar_my_info : toc_base {
    public int legion_id;
    public int contribution;

    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "my_info"; } }
    public override string Name { get { return "toc_legionwar_my_info"; } }
    public override int Id { get { return 720900; } }

    public override void Load(System.IO.BinaryReader br) {
        legion_id = br.ReadInt32();
        contribution = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
