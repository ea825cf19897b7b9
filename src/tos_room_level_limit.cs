using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 10.
internal class tos_room_level_limit : tos_base
{
    public int level_limit;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "level_limit"; } }
    public override string Name { get { return "tos_room_level_limit"; } }
    public override int Id { get { return 393226; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.level_limit);
        bw.Write(this.sid);
    }
}
