using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 11.
internal class tos_room_auto_aim : tos_base
{
    public bool auto_aim;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "auto_aim"; } }
    public override string Name { get { return "tos_room_auto_aim"; } }
    public override int Id { get { return 393227; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.auto_aim);
        bw.Write(this.sid);
    }
}
