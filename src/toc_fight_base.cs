using System.IO;

/// <summary>
/// A fight broadcast carrying only the actor id it comes from. Subclasses add their own fields and
/// read from after them, just before sid.
/// </summary>
internal class toc_fight_base : toc_base
{
    public int from;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "base"; } }
    public override string Name { get { return "toc_fight_base"; } }
    public override int Id { get { return 262145; } }

    public override void Load(BinaryReader br)
    {
        this.from = br.ReadInt32();
        this.sid = br.ReadUInt32();
    }
}
