/*
 * Encodes a bow shot for sending. It writes a UInt16-counted list of hits (id, Vector3 pos,
 * bodyPart), then fromPos, index and firePos, then the sid. Each Vector3 is written as three
 * floats in x, y, z order.
 */
using System;
using System.IO;
using UnityEngine;

class p_bowhit_info_toc
{
    public int id;
    public Vector3 pos;
    public int bodyPart;
}
class tos_fight_bowfire : tos_base
{
    public p_bowhit_info_toc[] hitList;
    public Vector3 fromPos;
    public int index;
    public Vector3 firePos;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "bowfire"; } }
    public override string Name { get { return "tos_fight_bowfire"; } }
    public override int Id { get { return 262263; } }
    public override void Save(BinaryWriter bw)
    {
        var ary0 = this.hitList;
        Assert(ary0 != null, "null value: this.hitList");
        // The count is written as a UInt16, so the length is checked against 32767 through Assert
        // before the write, and hitList is also checked for null.
        Assert(ary0.Length <= 32767, "this.hitList length out of range:", ary0.Length);
        bw.Write((UInt16)ary0.Length);
        for (int idx0 = 0; idx0 < ary0.Length; idx0++)
        {
            var item1 = ary0[idx0];
            Assert(item1 != null, "null value: ary1[idx2]");
            // Each hit is 20 bytes, so 2 hits plus the trailing fields write 2 + 40 + 28 = 70
            // bytes before the sid.
            bw.Write(item1.id);
            var t0 = item1.pos;
            bw.Write(t0.x);
            bw.Write(t0.y);
            bw.Write(t0.z);
            bw.Write(item1.bodyPart);
        }
        var t1 = this.fromPos;
        bw.Write(t1.x);
        bw.Write(t1.y);
        bw.Write(t1.z);
        bw.Write(index);
        var t2 = this.firePos;
        bw.Write(t2.x);
        bw.Write(t2.y);
        bw.Write(t2.z);
        bw.Write(this.sid);
    }
}
