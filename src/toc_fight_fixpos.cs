/*
 * Decodes one position as three Single values in x, y, z order, builds a UnityEngine Vector3 from
 * them, and then reads the sid.
 */
using System.IO;
using UnityEngine;

class toc_fight_fixpos : toc_base
{
    public Vector3 pos;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fixpos"; } }
    public override string Name { get { return "toc_fight_fixpos"; } }
    public override int Id { get { return 262257; } }
    public override void Load(BinaryReader br)
    {
        this.pos = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
        this.sid = br.ReadUInt32();
    }
}
