/*
 * Decodes three Int32 values (animation, start_time, end_time), which take 12 bytes, and then the
 * sid; the read order must match the sender's field order.
 */
using System.IO;

class toc_fight_animation_time : toc_base
{
    public int animation;
    public int start_time;
    public int end_time;
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "animation_time"; } }
    public override string Name { get { return "toc_fight_animation_time"; } }
    public override int Id { get { return 262270; } }
    public override void Load(BinaryReader br)
    {
        this.animation = br.ReadInt32();
        this.start_time = br.ReadInt32();
        this.end_time = br.ReadInt32();
        this.sid = br.ReadUInt32();
    }
}
