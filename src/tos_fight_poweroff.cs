/*
 * Encodes a fire event: firePose, fireDir as three floats, index, atkType and a float timeStamp,
 * 28 bytes in all, followed by the sid.
 */
using System.IO;
using UnityEngine;

class tos_fight_poweroff : tos_base
{
    public int firePose;
    public Vector3 fireDir;
    public int index;
    public int atkType;
    public float timeStamp;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "poweroff"; } }
    public override string Name { get { return "tos_fight_poweroff"; } }
    public override int Id { get { return 262262; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(firePose);
        var t0 = this.fireDir;
        bw.Write(t0.x);
        bw.Write(t0.y);
        bw.Write(t0.z);
        bw.Write(index);
        bw.Write(atkType);
        // timeStamp is written as a 4-byte float, so the reader must use a single-precision read
        // at this offset.
        bw.Write(timeStamp);
        bw.Write(this.sid);
    }
}
