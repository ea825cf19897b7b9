/// <summary>Another actor attacked; same fields as tos_fight_atk, then from.</summary>
internal class toc_fight_atk : toc_fight_base {
    public int firePose;
    public UnityEngine.Vector3 fireDir;
    public int index;
    public int atkType;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "atk"; } }
    public override string Name { get { return "toc_fight_atk"; } }
    public override int Id { get { return 262164; } }

    public override void Load(System.IO.BinaryReader br) {
        firePose = br.ReadInt32();
        // fireDir is read as three floats in x, y, z order, the twelve bytes after firePose.
        UnityEngine.Vector3 __fireDir1 = new UnityEngine.Vector3();
        __fireDir1.x = br.ReadSingle();
        __fireDir1.y = br.ReadSingle();
        __fireDir1.z = br.ReadSingle();
        fireDir = __fireDir1;
        index = br.ReadInt32();
        atkType = br.ReadInt32();
        // from belongs to toc_fight_base and is read after atkType but before sid. It is the last
        // payload field even though it is declared in the base class.
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
