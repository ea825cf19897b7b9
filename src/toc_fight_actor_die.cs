/// <summary>An actor died: who, by whom, with what, and where.</summary>
internal class toc_fight_actor_die : toc_base {
    public int actor_id;
    public int killer;
    public int weapon;
    public int atk_type;
    public int part;
    /// <summary>
    /// across_wall is read with ReadBoolean, one byte, so it moves every later field by one byte
    /// rather than four.
    /// </summary>
    public bool across_wall;
    public int multi_kill;
    public float revive_time;
    public float timeStamp;
    public UnityEngine.Vector3 diePos;
    public UnityEngine.Vector3 killerPos;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_die"; } }
    public override string Name { get { return "toc_fight_actor_die"; } }
    public override int Id { get { return 262178; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads 61 bytes in all: six ints (24), one bool (1), two floats (8), two vectors of three
        // floats (24) and the sid (4).
        actor_id = br.ReadInt32();
        killer = br.ReadInt32();
        weapon = br.ReadInt32();
        atk_type = br.ReadInt32();
        part = br.ReadInt32();
        across_wall = br.ReadBoolean();
        multi_kill = br.ReadInt32();
        revive_time = br.ReadSingle();
        timeStamp = br.ReadSingle();
        // Each Vector3 is built in a local from three consecutive floats in x, y, z order and then
        // assigned. diePos takes the twelve bytes after timeStamp, and killerPos the twelve after
        // that.
        UnityEngine.Vector3 __diePos1 = new UnityEngine.Vector3();
        __diePos1.x = br.ReadSingle();
        __diePos1.y = br.ReadSingle();
        __diePos1.z = br.ReadSingle();
        diePos = __diePos1;
        UnityEngine.Vector3 __killerPos2 = new UnityEngine.Vector3();
        __killerPos2.x = br.ReadSingle();
        __killerPos2.y = br.ReadSingle();
        __killerPos2.z = br.ReadSingle();
        killerPos = __killerPos2;
        sid = br.ReadUInt32();
    }
}
