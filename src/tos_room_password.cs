using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 6.
internal class tos_room_password : tos_base
{
    public string password;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "password"; } }
    public override string Name { get { return "tos_room_password"; } }
    public override int Id { get { return 393222; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.password);
        bw.Write(this.sid);
    }
}
