/*
 * Decodes the ai_action fight message into a source id, an action code and a Unity Vector3
 * position, then the trailing sid; every field has a fixed size, with no length prefixes.
 */
using UnityEngine;

internal class toc_fight_ai_action : toc_base {
    public int from;
    public int action;
    public UnityEngine.Vector3 pos;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "ai_action";
        }
    }
    public override string Name {
        get {
            return "toc_fight_ai_action";
        }
    }
    public override int Id {
        get {
            return 262237;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        from = br.ReadInt32();
        action = br.ReadInt32();
        // The position is three consecutive floats, x then y then z, built in a local before being
        // assigned to pos.
        UnityEngine.Vector3 position = default(UnityEngine.Vector3);
        position.x = br.ReadSingle();
        position.y = br.ReadSingle();
        position.z = br.ReadSingle();
        pos = position;
        sid = br.ReadUInt32();
    }
    public toc_fight_ai_action() {
    }
}
