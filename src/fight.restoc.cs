/*
 * Defines the binary layout of the fight messages. The tos_ classes write their fields to a
 * BinaryWriter in Save, and the toc_ classes rebuild themselves from a BinaryReader in Load. Each
 * class exposes constant Typ, Key, Name and Id values. Every message ends with a UInt32 sid, and
 * every array is preceded by a UInt16 element count, so a reader must consume fields in exactly
 * the order the writer produced them. Nested records such as p_hit_info and DropInfo have no
 * serializer of their own; the enclosing message inlines their fields, and Vector3 values travel
 * as three consecutive floats in x, y, z order.
 */
using System;
using System.IO;

/// <summary>
/// Outgoing move message. Its wire size is 2 + 2×pos.Length for the array, plus 4 single bytes, 2
/// for time, 4 for timeStamp and 4 for sid. For a three-element pos that is 8 + 14 = 22 bytes.
/// </summary>
class tos_fight_move : tos_base
{
    public Int16[] pos;
    public byte anglePitch;
    public byte angleY;
    public byte moveState;
    public byte clientSpeed;
    public Int16 time;
    public float timeStamp;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "move"; } }
    public override string Name { get { return "tos_fight_move"; } }
    public override int Id { get { return 262148; } }

    public override void Save(BinaryWriter bw) {
        // pos
        {
            var ary1 = this.pos;
            tos_base.Assert(ary1 != null, "null value: " + "this.pos", null);
            // Arrays must be non-null and at most 32767 long. The count is written as UInt16,
            // which could hold up to 65535, so this check is the tighter bound.
            tos_base.Assert(ary1.Length <= 32767, "this.pos length out of range:", ary1.Length);
            // The count prefix lets the reader size its array before reading elements. An empty
            // array writes only these two bytes.
            bw.Write((UInt16)ary1.Length);
            for (int ary1_idx = 0; ary1_idx < ary1.Length; ary1_idx++) {
                bw.Write((Int16)ary1[ary1_idx]);

            }
        }
        // anglePitch
        bw.Write((byte)this.anglePitch);
        // angleY
        bw.Write((byte)this.angleY);
        // moveState
        bw.Write((byte)this.moveState);
        // clientSpeed
        bw.Write((byte)this.clientSpeed);
        // time
        bw.Write((Int16)this.time);
        // timeStamp
        bw.Write((float)this.timeStamp);
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Incoming equipment list. Load fills list, weapon, weaponVer, unswitch and sid in that order.
/// Each EquipInfo arrives as a string, six Int32 counters and a counted Int32 array.
/// </summary>
class toc_fight_equip_info : toc_base
{
    public class EquipInfo {
        public string type;
        public int itemid;
        public int cur_count;
        public int ext_count;
        public int adv_count;
        public int sub_count;
        public int max_count;
        [DefaultValue("{}", true)]
        public int[] awaken_props;
    }

    public EquipInfo[] list;
    public string weapon;
    public int weaponVer;
    public bool unswitch;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "equip_info"; } }
    public override string Name { get { return "toc_fight_equip_info"; } }
    public override int Id { get { return 262150; } }

    public override void Load(BinaryReader br)
    {
        // list
        {
            // A zero count yields an empty array rather than null, so list can be iterated after
            // Load without a null check.
            int ary1_length = br.ReadUInt16();
            var ary1_v = new EquipInfo[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                // Each element is a fresh EquipInfo, so entries share no state with one another or
                // with the result of an earlier Load.
                var ary1_ai = new EquipInfo(); 
                // type
                ary1_ai.type = LoadString(br);

                // itemid
                ary1_ai.itemid = br.ReadInt32();

                // cur_count
                ary1_ai.cur_count = br.ReadInt32();

                // ext_count
                ary1_ai.ext_count = br.ReadInt32();

                // adv_count
                ary1_ai.adv_count = br.ReadInt32();

                // sub_count
                ary1_ai.sub_count = br.ReadInt32();

                // max_count
                ary1_ai.max_count = br.ReadInt32();

                // awaken_props
                {
                    // awaken_props has its own UInt16 count per entry. An entry with two props
                    // consumes 2 + 8 bytes here before the next entry's type string begins.
                    int ary2_length = br.ReadUInt16();
                    var ary2_v = new int[ary2_length];
                    for (int ary2_idx = 0; ary2_idx < ary2_length; ary2_idx++) {
                        ary2_v[ary2_idx] = br.ReadInt32();
                    }
                    ary1_ai.awaken_props = ary2_v;
                }
                ary1_v[ary1_idx] = ary1_ai;
            }
            // list is assigned only after every entry has been read, so a read that fails midway
            // leaves the previous list in place.
            this.list = ary1_v;
        }

        // weapon
        this.weapon = LoadString(br);

        // weaponVer
        this.weaponVer = br.ReadInt32();

        // unswitch
        this.unswitch = br.ReadBoolean();

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// Hit record written by tos_fight_fire as three Int32 values followed by a three-float pos, which
/// is 24 bytes per entry.
/// </summary>
class p_hit_info {
  public Int32 matType;
  public Int32 actorId;
  public Int32 bodyPart;
  public UnityEngine.Vector3 pos;
}
class tos_fight_fire : tos_base
{
    /// <summary>
    /// This array is jagged: an outer count, then for each group its own count and its entries.
    /// With two groups of one and three hits, the field takes 2 + (2 + 24) + (2 + 72) = 102 bytes.
    /// </summary>
    public p_hit_info[][] hitList;
    public Int16[] cameraRot;
    public UnityEngine.Vector3 hitPos;
    public byte notPlayAni;
    public bool isZoom;
    public int weaponVer;
    public int bulletCount;
    public int relyBulletCount;
    public int atkType;
    public UnityEngine.Vector3 firePos;
    public float timeStamp;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fire"; } }
    public override string Name { get { return "tos_fight_fire"; } }
    /// <summary>
    /// tos_fight_fire and toc_fight_fire both use 262151, so Id alone does not tell the direction
    /// of a message. The tos_/toc_ class decides which of Save or Load applies.
    /// </summary>
    public override int Id { get { return 262151; } }

    public override void Save(BinaryWriter bw) {
        // hitList
        {
            var ary1 = this.hitList;
            tos_base.Assert(ary1 != null, "null value: " + "this.hitList", null);
            tos_base.Assert(ary1.Length <= 32767, "this.hitList length out of range:", ary1.Length);
            bw.Write((UInt16)ary1.Length);
            for (int ary1_idx = 0; ary1_idx < ary1.Length; ary1_idx++) {
                var ary1_v = ary1[ary1_idx];
                // Every inner group and every hit must be non-null. The assert texts name the
                // element generically rather than by its index.
                tos_base.Assert(ary1_v != null, "null value: " + "ary1[idx2]", null);
                tos_base.Assert(ary1_v.Length <= 32767, "ary1[idx2] length out of range:", ary1_v.Length);
                bw.Write((UInt16)ary1_v.Length);
                for (int ary2_idx = 0; ary2_idx < ary1_v.Length; ary2_idx++) {
                    var ary2_v = ary1_v[ary2_idx];
                    tos_base.Assert(ary2_v != null, "null value: " + "ary3[idx4]", null);
                    // matType
                    bw.Write((Int32)ary2_v.matType);

                    // actorId
                    bw.Write((Int32)ary2_v.actorId);

                    // bodyPart
                    bw.Write((Int32)ary2_v.bodyPart);

                    {
                        // pos is a Vector3 struct copied into a local. Its components go out as x,
                        // y, z with no length prefix, unlike the counted arrays around it.
                        var t_pos = ary2_v.pos;
                        bw.Write((Single)t_pos.x);
                        bw.Write((Single)t_pos.y);
                        bw.Write((Single)t_pos.z);
                    }
                }
            }
        }
        // cameraRot
        {
            var ary1 = this.cameraRot;
            tos_base.Assert(ary1 != null, "null value: " + "this.cameraRot", null);
            tos_base.Assert(ary1.Length <= 32767, "this.cameraRot length out of range:", ary1.Length);
            bw.Write((UInt16)ary1.Length);
            for (int ary1_idx = 0; ary1_idx < ary1.Length; ary1_idx++) {
                bw.Write((Int16)ary1[ary1_idx]);

            }
        }
        // hitPos
        {
            // A fixed-size vector takes exactly 12 bytes. The reader relies on this and reads
            // three floats without any count.
            var t_hitPos = this.hitPos;
            bw.Write((Single)t_hitPos.x);
            bw.Write((Single)t_hitPos.y);
            bw.Write((Single)t_hitPos.z);
        }
        // notPlayAni
        bw.Write((byte)this.notPlayAni);
        // isZoom
        bw.Write((bool)this.isZoom);
        // weaponVer
        bw.Write((Int32)this.weaponVer);
        // bulletCount
        bw.Write((Int32)this.bulletCount);
        // relyBulletCount
        bw.Write((Int32)this.relyBulletCount);
        // atkType
        bw.Write((Int32)this.atkType);
        // firePos
        {
            var t_firePos = this.firePos;
            bw.Write((Single)t_firePos.x);
            bw.Write((Single)t_firePos.y);
            bw.Write((Single)t_firePos.z);
        }
        // timeStamp
        bw.Write((float)this.timeStamp);
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Server hit result read by toc_fight_fire: four Int32 values, a bool and a byte, which is 18
/// bytes per entry.
/// </summary>
class p_hit_info_toc {
  public Int32 actorId;
  public Int32 bodyPart;
  public Int32 life;
  public Int32 armor;
  public bool die;
  public byte hurtType;
}
/// <summary>
/// Reply that shares its Id with tos_fight_fire but has a different layout. Here hitList is flat
/// rather than grouped, and firePos is a counted Int16 array rather than three floats.
/// </summary>
class toc_fight_fire : toc_fight_base
{
    public p_hit_info_toc[] hitList;
    public Int16[] cameraRot;
    public UnityEngine.Vector3 hitPos;
    public byte notPlayAni;
    public int atkType;
    public Int16[] firePos;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fire"; } }
    public override string Name { get { return "toc_fight_fire"; } }
    public override int Id { get { return 262151; } }

    public override void Load(BinaryReader br)
    {
        // hitList
        {
            int ary1_length = br.ReadUInt16();
            // An empty hitList still yields a zero-length array, so consumers can loop over it
            // unconditionally.
            p_hit_info_toc[] ary1_v = new p_hit_info_toc[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                p_hit_info_toc ary1_v_ai = new p_hit_info_toc();
                // actorId
                ary1_v_ai.actorId = br.ReadInt32();

                // bodyPart
                ary1_v_ai.bodyPart = br.ReadInt32();

                // life
                ary1_v_ai.life = br.ReadInt32();

                // armor
                ary1_v_ai.armor = br.ReadInt32();

                // die
                ary1_v_ai.die = br.ReadBoolean();

                // hurtType
                ary1_v_ai.hurtType = br.ReadByte();

                ary1_v[ary1_idx] = ary1_v_ai;
            }
            this.hitList = ary1_v;
        }

        // cameraRot
        {
            int ary1_length = br.ReadUInt16();
            Int16[] ary1_v = new Int16[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                ary1_v[ary1_idx] = br.ReadInt16();
            }
            this.cameraRot = ary1_v;
        }

        // hitPos
        {
            // new Vector3() starts at zero. Each component is then overwritten in x, y, z order,
            // matching the writer's order.
            var t_hitPos = new UnityEngine.Vector3();

            // x
            t_hitPos.x = br.ReadSingle();

            // y
            t_hitPos.y = br.ReadSingle();

            // z
            t_hitPos.z = br.ReadSingle();

            this.hitPos = t_hitPos;
        }

        // notPlayAni
        this.notPlayAni = br.ReadByte();

        // atkType
        this.atkType = br.ReadInt32();

        // firePos
        {
            // firePos reuses the same UInt16-count-then-Int16 pattern as cameraRot. Each array is
            // read independently, so the two may differ in length.
            int ary1_length = br.ReadUInt16();
            Int16[] ary1_v = new Int16[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                ary1_v[ary1_idx] = br.ReadInt16();
            }
            this.firePos = ary1_v;
        }

        // from
        this.from = br.ReadInt32();

        // sid
        this.sid = br.ReadUInt32();
    }

}
/// <summary>
/// Record shared by toc_fight_add_drop_item and toc_fight_drop_list. Both inline the same field
/// order: Int32 uid, counted float pos, double drop_time, Int32 drop_id.
/// </summary>
class DropInfo {
  public int uid;
  public float[] pos;
  public double drop_time;
  public int drop_id;
}
class toc_fight_add_drop_item : toc_base
{
    public DropInfo drop;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "add_drop_item"; } }
    public override string Name { get { return "toc_fight_add_drop_item"; } }
    public override int Id { get { return 262154; } }

    public override void Load(BinaryReader br)
    {
        // drop
        {
            // One entry whose pos has three floats consumes 4 + 2 + 12 + 8 + 4 = 30 bytes before
            // sid.
            var t_drop = new DropInfo();

            // uid
            t_drop.uid = br.ReadInt32();

            // pos
            {
                // pos length is whatever the stream says and is not fixed at three. A zero count
                // leaves pos as an empty float array.
                int ary1_length = br.ReadUInt16();
                float[] ary1_v = new float[ary1_length];
                for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                    ary1_v[ary1_idx] = br.ReadSingle();
                }
                t_drop.pos = ary1_v;
            }

            // drop_time
            t_drop.drop_time = br.ReadDouble();

            // drop_id
            t_drop.drop_id = br.ReadInt32();

            this.drop = t_drop;
        }

        // sid
        this.sid = br.ReadUInt32();
    }

}
class toc_fight_drop_list : toc_base
{
    public DropInfo[] drop_list;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "drop_list"; } }
    public override string Name { get { return "toc_fight_drop_list"; } }
    public override int Id { get { return 262155; } }

    public override void Load(BinaryReader br)
    {
        // drop_list
        {
            // The per-entry layout here is the same as in toc_fight_add_drop_item.Load, so both
            // methods must change together if DropInfo's wire order changes.
            int ary1_length = br.ReadUInt16();
            DropInfo[] ary1_v = new DropInfo[ary1_length];
            for (int ary1_idx = 0; ary1_idx < ary1_length; ary1_idx++) {
                DropInfo ary1_v_ai = new DropInfo();
                // uid
                ary1_v_ai.uid = br.ReadInt32();

                // pos
                {
                    int ary2_length = br.ReadUInt16();
                    float[] ary2_v = new float[ary2_length];
                    for (int ary2_idx = 0; ary2_idx < ary2_length; ary2_idx++) {
                        ary2_v[ary2_idx] = br.ReadSingle();
                    }
                    ary1_v_ai.pos = ary2_v;
                }
                // drop_time
                ary1_v_ai.drop_time = br.ReadDouble();

                // drop_id
                ary1_v_ai.drop_id = br.ReadInt32();

                ary1_v[ary1_idx] = ary1_v_ai;
            }
            this.drop_list = ary1_v;
        }
        // sid
        this.sid = br.ReadUInt32();
    }

}
class p_hitg_info_toc {
  public Int32 id;
  public UnityEngine.Vector3 pos;
}
/// <summary>
/// Unlike tos_fight_fire, hitList here has a single level of p_hitg_info_toc entries. Each entry is
/// an Int32 id plus a Vector3, 16 bytes.
/// </summary>
class tos_fight_fireg : tos_base
{
    public p_hitg_info_toc[] hitList;
    public UnityEngine.Vector3 fromPos;
    public int index;
    public UnityEngine.Vector3 firePos;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fireg"; } }
    public override string Name { get { return "tos_fight_fireg"; } }
    public override int Id { get { return 262163; } }

    public override void Save(BinaryWriter bw) {
        // hitList
        {
            var ary1 = this.hitList;
            tos_base.Assert(ary1 != null, "null value: " + "this.hitList", null);
            tos_base.Assert(ary1.Length <= 32767, "this.hitList length out of range:", ary1.Length);
            bw.Write((UInt16)ary1.Length);
            for (int ary1_idx = 0; ary1_idx < ary1.Length; ary1_idx++) {
                var ary1_v = ary1[ary1_idx];
                // Only the outer array and each entry are null-checked. pos is a struct and always
                // has a value to write.
                tos_base.Assert(ary1_v != null, "null value: " + "ary1[idx2]", null);
                // id
                bw.Write((Int32)ary1_v.id);

                {
                    var t_pos = ary1_v.pos;
                    bw.Write((Single)t_pos.x);
                    bw.Write((Single)t_pos.y);
                    bw.Write((Single)t_pos.z);
                }
            }
        }
        // fromPos
        {
            var t_fromPos = this.fromPos;
            bw.Write((Single)t_fromPos.x);
            bw.Write((Single)t_fromPos.y);
            bw.Write((Single)t_fromPos.z);
        }
        // index
        bw.Write((Int32)this.index);
        // firePos
        {
            var t_firePos = this.firePos;
            bw.Write((Single)t_firePos.x);
            bw.Write((Single)t_firePos.y);
            bw.Write((Single)t_firePos.z);
        }
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
/// <summary>
/// Fixed-size message with no arrays. It always takes 4 + 12 + 4 + 4 + 4 = 28 bytes including sid.
/// </summary>
class tos_fight_atk : tos_base
{
    public int firePose;
    public UnityEngine.Vector3 fireDir;
    public int index;
    public int atkType;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "atk"; } }
    public override string Name { get { return "tos_fight_atk"; } }
    public override int Id { get { return 262164; } }

    public override void Save(BinaryWriter bw) {
        // firePose
        bw.Write((Int32)this.firePose);
        // fireDir
        {
            var t_fireDir = this.fireDir;
            bw.Write((Single)t_fireDir.x);
            bw.Write((Single)t_fireDir.y);
            bw.Write((Single)t_fireDir.z);
        }
        // index
        bw.Write((Int32)this.index);
        // atkType
        bw.Write((Int32)this.atkType);
        // sid
        bw.Write((UInt32)this.sid);
    }
    
}
